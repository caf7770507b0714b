// Stand-in of the Unity engine: audio clips and sources (nothing is heard; playing lasts in game time).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        public float length
        {
            get { return frequency > 0 ? (float)samples / frequency : 0f; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    // Play() is heard for clip.length of game time (forever when looping) until Stop(); so are one-shots.
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }

        bool playing;
        float playStart;
        float oneShotEnd = float.NegativeInfinity;

        public bool isPlaying
        {
            get
            {
                if (Time.time < oneShotEnd)
                {
                    return true;
                }
                return playing && clip != null && (loop || Time.time < playStart + clip.length);
            }
        }

        public void Play()
        {
            playing = true;
            playStart = Time.time;
        }

        public void Stop()
        {
            playing = false;
            oneShotEnd = float.NegativeInfinity;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null)
            {
                oneShotEnd = Mathf.Max(oneShotEnd, Time.time + clip.length);
            }
        }
    }
}
