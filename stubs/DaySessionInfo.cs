// A small working replacement for a data-container library that is not available, written from this project's calls.
namespace Philips.Respironics.ActiveReports.DataContainers.PatientSummarizedTherapyDataView
{
    /// <summary>
    /// A session as listed under a day.
    /// </summary>
    public abstract class DaySessionInfo
    {
    }
}
