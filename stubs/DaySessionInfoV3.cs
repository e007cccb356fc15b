// A small working replacement for a data-container library that is not available, written from this project's calls.
using Philips.Respironics.TherapyDataContainers.PSTD.V3;

namespace Philips.Respironics.ActiveReports.DataContainers.PatientSummarizedTherapyDataView
{
    /// <summary>
    /// A day's entry for a V3 (or later) session.
    /// </summary>
    public class DaySessionInfoV3 : DaySessionInfo
    {
        public DaySessionInfoV3(SessionInfoV3 sessionInfo)
        {
            SessionInfo = sessionInfo;
        }

        public SessionInfoV3 SessionInfo { get; }
    }
}
