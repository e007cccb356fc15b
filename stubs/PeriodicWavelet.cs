// A small working replacement for a data-container library that is not available, written from this project's calls.
using System;
using System.Collections.Generic;

namespace Philips.Respironics.TherapyDataContainers.PTD.Periodic
{
    /// <summary>
    /// Samples taken at the channel's period from a start time.
    /// </summary>
    public class PeriodicWavelet
    {
        /// <summary>
        /// Copies count samples of data from index into a list of its own.
        /// </summary>
        public PeriodicWavelet(DateTime start, List<float> data, int index, int count)
        {
            Start = start;
            PeriodicData = data.GetRange(index, count);
        }

        public DateTime Start { get; private set; }

        public List<float> PeriodicData { get; set; }

        public void SetStartTime(DateTime start)
        {
            Start = start;
        }
    }
}
