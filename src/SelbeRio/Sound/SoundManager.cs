using SelbeRio.Events;
using UnityEngine;

namespace SelbeRio.Sound
{
    /// <summary>
    /// Plays the clips a game registers. One per game: reset() drops the previous game's manager and
    /// its clips, getInstance() makes a new one on its own GameObject.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        static SoundManager instance;

        public static SoundManager getInstance()
        {
            if (instance == null)
                instance = ComponentExtensions.NewSingleton<SoundManager>();
            return instance;
        }

        public static void reset()
        {
            if (instance != null)
                Destroy(instance.gameObject);
            instance = null;
        }

        /// <summary>
        /// Registers the clip under a channel ("SFX", "VOICE"); each clip gets its own AudioSource.
        /// </summary>
        public SoundClip addSound(AudioClip clip, string channel)
        {
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.clip = clip;
            return new SoundClip(this, new AudibleSound(source), channel);
        }

        /// <summary>
        /// Plays the clip from its start, also when it is already playing.
        /// </summary>
        public AudibleSound Play(SoundClip clip)
        {
            clip.sound.Play();
            return clip.sound;
        }
    }
}
