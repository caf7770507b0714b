/*
 * Ties a registered clip to its manager and channel; Play goes through the manager, which restarts
 * the same AudibleSound each time.
 */
namespace SelbeRio.Sound
{
    /// <summary>
    /// A clip registered with a SoundManager.
    /// </summary>
    public class SoundClip
    {
        public readonly string channel;
        internal readonly AudibleSound sound;
        readonly SoundManager manager;

        internal SoundClip(SoundManager manager, AudibleSound sound, string channel)
        {
            this.manager = manager;
            this.sound = sound;
            this.channel = channel;
        }

        public AudibleSound Play()
        {
            return manager.Play(this);
        }
    }
}
