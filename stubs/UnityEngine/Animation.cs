// Stand-in of the Unity engine: Animator (keeps the state it was told to play) and ParticleSystem (alive for a while).
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Stand-in only: the last state played.
        public string CurrentState { get; private set; }

        public void Play(string stateName)
        {
            CurrentState = stateName;
        }

        public void Play(string stateName, int layer)
        {
            CurrentState = stateName;
        }
    }

    // Emits nothing; it is alive for main.duration (1 s) of game time after Play.
    public class ParticleSystem : Component
    {
        MinMaxCurve startLifetime = 5f;
        MinMaxCurve startSize = 1f;
        bool playing;
        float playStart;

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public bool isPlaying
        {
            get { return playing && Time.time < playStart + 1f; }
        }

        public bool IsAlive()
        {
            return isPlaying;
        }

        public void Play()
        {
            playing = true;
            playStart = Time.time;
        }

        // As in Unity, a copy of the module still sets the system's values.
        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxCurve startLifetime
            {
                get { return system.startLifetime; }
                set { system.startLifetime = value; }
            }

            public MinMaxCurve startSize
            {
                get { return system.startSize; }
                set { system.startSize = value; }
            }
        }

        public struct MinMaxCurve
        {
            public float constant { get; set; }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve { constant = constant };
            }
        }
    }
}
