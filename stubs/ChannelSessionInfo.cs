// A small working replacement for a data-container library that is not available, written from this project's calls.
using System;
using System.Collections.Generic;
using Philips.Respironics.TherapyDataContainers.PTD;

namespace Philips.Respironics.ActiveReports.DataContainers.PatientSummarizedTherapyDataView
{
    /// <summary>
    /// A session's span within a day and its waveform channels.
    /// </summary>
    public class ChannelSessionInfo
    {
        public ChannelSessionInfo(DateTime startTime, TimeSpan duration, uint sessionId)
        {
            StartTime = startTime;
            Duration = duration;
            SessionID = sessionId;
        }

        public DateTime StartTime { get; set; }

        public TimeSpan Duration { get; set; }

        public uint SessionID { get; }

        public List<Channel> Channels { get; set; }
    }
}
