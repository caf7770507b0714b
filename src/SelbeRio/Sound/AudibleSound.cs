using UnityEngine;

namespace SelbeRio.Sound
{
    /// <summary>
    /// A registered clip as it plays; Play() replays it. Silent once its manager is reset.
    /// </summary>
    public class AudibleSound
    {
        readonly AudioSource source;

        internal AudibleSound(AudioSource source)
        {
            this.source = source;
        }

        public bool isPlaying
        {
            get { return source != null && source.isPlaying; }
        }

        /// <summary>
        /// Seconds.
        /// </summary>
        public float Length
        {
            get { return source != null && source.clip != null ? source.clip.length : 0f; }
        }

        public void Play()
        {
            if (source != null)
                source.Play();
        }

        public void Stop()
        {
            if (source != null)
                source.Stop();
        }
    }
}
