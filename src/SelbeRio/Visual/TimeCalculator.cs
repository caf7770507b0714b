using UnityEngine;

namespace SelbeRio.Visual
{
    /// <summary>
    /// Tween durations for a constant speed: time seconds for every distance units travelled.
    /// </summary>
    public class TimeCalculator
    {
        readonly float distance;
        readonly float time;

        public TimeCalculator(float distance, float time)
        {
            this.distance = distance;
            this.time = time;
        }

        public float calcTime(Vector3 from, Vector3 to)
        {
            return Vector3.Distance(from, to) / distance * time;
        }
    }
}
