// A small working replacement for a data-container library that is not available, written from this project's calls.
using System;

namespace Philips.Respironics.TherapyDataContainers.PSTD.V3
{
    /// <summary>
    /// One therapy session: its id, start and duration.
    /// </summary>
    public class SessionInfoV3
    {
        public SessionInfoV3(uint sessionId, DateTime startTime, TimeSpan duration)
        {
            SessionID = sessionId;
            StartTime = startTime;
            Duration = duration;
        }

        public uint SessionID { get; }

        public DateTime StartTime { get; }

        public TimeSpan Duration { get; }
    }
}
