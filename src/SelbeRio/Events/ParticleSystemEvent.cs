/*
 * Plays every particle system on the object and its children, then polls each frame and, on the
 * first frame none is alive, raises ParticleSystemDone and calls finished().
 */
using UnityEngine;
using UnityEngine.Events;

namespace SelbeRio.Events
{
    /// <summary>
    /// Plays the particle systems of its object and raises ParticleSystemDone once, when none is alive.
    /// </summary>
    public class ParticleSystemEvent : MonoBehaviour
    {
        public event UnityAction<ParticleSystemEvent> ParticleSystemDone;

        ParticleSystem[] systems;
        bool done;

        void Start()
        {
            systems = GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem system in systems)
                system.Play();
        }

        void Update()
        {
            // Keeps the event and finished() to a single run.
            if (done)
                return;
            // With no particle systems found, the loop is empty and the event fires on the first
            // Update.
            foreach (ParticleSystem system in systems)
            {
                if (system.IsAlive())
                    return;
            }
            done = true;
            if (ParticleSystemDone != null)
                ParticleSystemDone(this);
            finished();
        }

        protected virtual void finished()
        {
        }
    }
}
