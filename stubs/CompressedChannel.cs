// A small working replacement for a data-container library that is not available, written from this project's calls.
using System;
using System.Collections.Generic;

namespace Philips.Respironics.TherapyDataContainers.PTD
{
    /// <summary>
    /// A channel whose wavelets each hold one value over a span, keyed by start time.
    /// </summary>
    public class CompressedChannel : Channel
    {
        public CompressedChannel(ChannelInfo channelInfo) : base(channelInfo)
        {
        }

        public SortedList<DateTime, CompressedWavelet> WaveLets { get; private set; } = new SortedList<DateTime, CompressedWavelet>();

        /// <summary>
        /// Replaces the wavelets with the given list.
        /// </summary>
        public void Set(SortedList<DateTime, CompressedWavelet> waveLets)
        {
            WaveLets = waveLets;
        }

        public static TimeSpan DurationOfWavelet(CompressedWavelet wavelet)
        {
            return wavelet.Duration;
        }
    }
}
