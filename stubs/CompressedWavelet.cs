// A small working replacement for a data-container library that is not available, written from this project's calls.
using System;

namespace Philips.Respironics.TherapyDataContainers.PTD
{
    /// <summary>
    /// One value held from a start time over a span.
    /// </summary>
    public class CompressedWavelet
    {
        public CompressedWavelet(DateTime start, TimeSpan duration, float value)
        {
            Start = start;
            Duration = duration;
            Value = value;
        }

        public DateTime Start { get; private set; }

        public TimeSpan Duration { get; set; }

        public float Value { get; }

        public void SetStartTime(DateTime start)
        {
            Start = start;
        }
    }
}
