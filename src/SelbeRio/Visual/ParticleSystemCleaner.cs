using SelbeRio.Events;

namespace SelbeRio.Visual
{
    /// <summary>
    /// An effect that destroys its object once it has reported ParticleSystemDone.
    /// </summary>
    public class ParticleSystemCleaner : ParticleSystemEvent
    {
        protected override void finished()
        {
            Destroy(gameObject);
        }
    }
}
