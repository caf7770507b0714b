// Stand-in of the Unity engine: audio clips and sources (nothing is heard; playing lasts in game time).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }
    }

    // Play() is heard for clip.length of game time, or until Stop().
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        bool playing;
        float playStart;

        public bool isPlaying
        {
            get { return playing && clip != null && Time.time < playStart + clip.length; }
        }

        public void Play()
        {
            playing = true;
            playStart = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
