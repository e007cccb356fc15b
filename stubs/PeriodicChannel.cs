// A small working replacement for a data-container library that is not available, written from this project's calls.
using System;
using System.Collections.Generic;

namespace Philips.Respironics.TherapyDataContainers.PTD.Periodic
{
    /// <summary>
    /// A channel sampled at a fixed period, its wavelets keyed by start time.
    /// </summary>
    public class PeriodicChannel : Channel
    {
        public PeriodicChannel(ChannelInfo channelInfo) : base(channelInfo)
        {
        }

        public SortedList<DateTime, PeriodicWavelet> WaveLets { get; private set; } = new SortedList<DateTime, PeriodicWavelet>();

        /// <summary>
        /// Replaces the wavelets with the given list.
        /// </summary>
        public void Set(SortedList<DateTime, PeriodicWavelet> waveLets)
        {
            WaveLets = waveLets;
        }

        /// <summary>
        /// The wavelet's sample count times the channel's period.
        /// </summary>
        public TimeSpan DurationOfWavelet(PeriodicWavelet wavelet)
        {
            return TimeSpan.FromMilliseconds((double)wavelet.PeriodicData.Count * ChannelInfo.PeriodInMilliseconds);
        }
    }
}
