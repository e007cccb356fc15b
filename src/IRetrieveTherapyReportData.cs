using Philips.Respironics.ActiveReports.DataContainers;
using Philips.Respironics.TherapyDataContainers.PSTD;

namespace Encore.ReportsManagement.Contract.Interfaces
{
    /// <summary>
    /// Gets the data of therapy reports.
    /// </summary>
    public interface IRetrieveTherapyReportData
    {
        /// <summary>
        /// Returns the patient's prescription held by the PSTD.
        /// </summary>
        DeviceRxInteraction GetPrescriptionFromPSTD(PatientSummarizedTherapyData pstd, int patientId);
    }
}
