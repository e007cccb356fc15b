using System.Collections.Generic;
using Encore.ReportsManagement.Contract.Interfaces;
using Philips.Respironics.ActiveReports.DataContainers;
using Philips.Respironics.TherapyDataContainers.PSTD;

namespace Encore.ReportsManagement
{
    /// <summary>
    /// Gets the data of therapy reports from a PSTD.
    /// </summary>
    public class RetrieveTherapyReportData : IRetrieveTherapyReportData
    {
        /// <summary>
        /// Returns the prescription of the PSTD's interaction: a copy of its device settings.
        /// </summary>
        public DeviceRxInteraction GetPrescriptionFromPSTD(PatientSummarizedTherapyData pstd, int patientId)
        {
            return new DeviceRxInteraction(patientId, pstd.InteractionId, new Dictionary<string, string>(pstd.DeviceSettings));
        }
    }
}
