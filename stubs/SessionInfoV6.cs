// A small working replacement for a data-container library that is not available, written from this project's calls.
using System;
using Philips.Respironics.TherapyDataContainers.PSTD.V3;

namespace Philips.Respironics.TherapyDataContainers.PSTD.V6
{
    /// <summary>
    /// A session that tells whether waveforms were recorded.
    /// </summary>
    public class SessionInfoV6 : SessionInfoV3
    {
        public SessionInfoV6(uint sessionId, DateTime startTime, TimeSpan duration, bool hasWaveForm)
            : base(sessionId, startTime, duration)
        {
            HasWaveForm = hasWaveForm;
        }

        public bool HasWaveForm { get; }
    }
}
