using System;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// A value kept between min and max; RandomValue rolls one in that range. Used as a number it
    /// gives current, clamped.
    /// </summary>
    [Serializable]
    public class Clamper
    {
        public float min;
        public float max;
        public float current;

        public Clamper(float min, float max, float current)
        {
            this.min = min;
            this.max = max;
            this.current = current;
        }

        public float RandomValue()
        {
            return UnityEngine.Random.Range(min, max);
        }

        public static implicit operator float(Clamper clamper)
        {
            return Mathf.Clamp(clamper.current, clamper.min, clamper.max);
        }
    }
}
