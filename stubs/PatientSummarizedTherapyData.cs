// A small working replacement for a data-container library that is not available, written from this project's calls.
using System;
using System.Collections.Generic;
using Philips.Respironics.TherapyDataContainers.PSTD.V3;

namespace Philips.Respironics.TherapyDataContainers.PSTD
{
    /// <summary>
    /// A patient's summarized therapy data: sessions, the interaction's device settings and date offsets.
    /// </summary>
    public class PatientSummarizedTherapyData
    {
        public int InteractionId { get; set; }

        public List<SessionInfoV3> Sessions { get; set; } = new List<SessionInfoV3>();

        /// <summary>
        /// The device time from which an offset applies, and that offset.
        /// </summary>
        public SortedList<DateTime, TimeSpan> DateOffsets { get; set; } = new SortedList<DateTime, TimeSpan>();

        public IDictionary<string, string> DeviceSettings { get; set; } = new Dictionary<string, string>();
    }
}
