using System;
using Encore.DAL.Interface.PatientTherapyData;
using Encore.DI;
using Philips.Respironics.TherapyDataContainers.PSTD;

namespace Encore.BL.Summarization.PTD.View
{
    /// <summary>
    /// Gets a patient's summarized therapy data from storage.
    /// </summary>
    public static class SummarizedTherapyDataRetriever
    {
        /// <summary>
        /// Returns the PSTD of the sessions that start from startDay up to the end of endDay, or
        /// up to endDay itself when exclusiveEnd; null when there are none.
        /// </summary>
        public static PatientSummarizedTherapyData GetPSTD(int patientId, DateTime startDay, DateTime endDay, bool exclusiveEnd)
        {
            PatientSummarizedTherapyData pstd = null;
            IPTDDataAccess ptdData = (IPTDDataAccess)DIContext.GetObject("PTDDataAccess");
            ptdData.GetPSTD(patientId, startDay, exclusiveEnd ? endDay : endDay.AddDays(1), ref pstd);
            return pstd;
        }

        /// <summary>
        /// Returns the PSTD of the patient's sessions of the interaction; null when there are none.
        /// </summary>
        public static PatientSummarizedTherapyData GetPSTD(int patientId, int interactionId)
        {
            PatientSummarizedTherapyData pstd = null;
            IPTDDataAccess ptdData = (IPTDDataAccess)DIContext.GetObject("PTDDataAccess");
            ptdData.GetPSTD(patientId, interactionId, ref pstd);
            return pstd;
        }
    }
}
