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

        public void Play(string stateName, int layer, float normalizedTime = float.NegativeInfinity)
        {
            CurrentState = stateName;
        }
    }

    // Emits nothing; it is alive for main.duration of game time after Play (a looping one until Stop).
    public class ParticleSystem : Component
    {
        float duration = 1f;
        bool loop;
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
            get { return playing && (loop || Time.time < playStart + duration); }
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

        public void Stop()
        {
            playing = false;
        }

        // As in Unity, a copy of the module still sets the system's values.
        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float duration
            {
                get { return system.duration; }
                set { system.duration = value; }
            }

            public bool loop
            {
                get { return system.loop; }
                set { system.loop = value; }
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
            public float constantMax;

            public MinMaxCurve(float constant)
            {
                constantMax = constant;
            }

            public float constant
            {
                get { return constantMax; }
                set { constantMax = value; }
            }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }
    }
}
