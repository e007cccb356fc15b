using System;
using System.Collections.Generic;
using System.Reflection;
using Encore.BL.DataParsing;
using Encore.Logger;
using Encore.ReportsManagement.Contract.Factories;
using Encore.ReportsManagement.Contract.Interfaces;
using Philips.Respironics.ActiveReports.DataContainers;
using Philips.Respironics.TherapyDataContainers.PSTD;

namespace Encore.BL.Summarization.PTD.View
{
    /// <summary>
    /// This class converts summarized therapy data into a view for use with Active Reports.
    /// </summary>
    public static class PatientSummarizedTherapyDataViewing
    {
        /// <summary>
        /// Given a start day, an end day and a patient retrieves the PSTD object from the database, 
        /// then parses the data converting it into a view.
        /// </summary>
        /// <param name="patientId">The patient Id.</param>
        /// <param name="start">The start day for the date range.</param>
        /// <param name="end">The end day for the date range.</param>
        /// <param name="outView">The output view for the reports.</param>
        /// <returns>true if successful; false otherwise.</returns>
        public static bool View(int patientId, EncoreDay start, EncoreDay end, List<DateTime> inactiveDays, 
            out PatientSummarizedTherapyDataView outView)
        {
            bool retVal = false;
            outView = null;

            try
            {
                PatientSummarizedTherapyDataView returnView = new PatientSummarizedTherapyDataView(patientId, inactiveDays);
                // Only the Day part of each EncoreDay bounds the query; the final false argument
                // is passed as given to the retriever.
                PatientSummarizedTherapyData pstd = SummarizedTherapyDataRetriever.GetPSTD(patientId, start.Day, end.Day, false);

                // When LoadView returns false, no exception is raised and no error is logged; the
                // method simply returns false with outView left null.
                if (returnView.LoadView(pstd))
                {
                    // outView is assigned before the prescription lookup, so if that lookup
                    // throws, the caller gets false but outView still holds the loaded view
                    // without a prescription; callers should test the return value, not outView.
                    outView = returnView;

                    IRetrieveTherapyReportData itr = ReportsManagementFactory.GetObject<IRetrieveTherapyReportData>();
                    // The prescription is looked up from the same PSTD that filled the view, so
                    // the view and its prescription describe the same data.
                    DeviceRxInteraction interaction = itr.GetPrescriptionFromPSTD(pstd, patientId);

                    outView.DeviceRxInteraction = interaction;
                    retVal = true;
                }
            }
            catch (Exception e)
            {
                // if we get here we are in trouble
                Log.LogError(String.Format("PatientSummarizedTherapyDataViewing:View - System.Exception Caught PatientID: {0}, Start: {1}, End: {2}",
                    patientId.ToString(), start.ToString(), end.ToString()), e, MethodBase.GetCurrentMethod().DeclaringType);
                // Every exception, from retrieval, parsing or the prescription lookup, ends here
                // and turns into a false result; nothing is rethrown.
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Given a patient and an interaction retrieves the PSTD object from the database, then parses the data converting 
        /// it into a view.
        /// </summary>
        /// <param name="patientId">The patient Id.</param>
        /// <param name="interactionId">The Id of the current interaction.</param>
        /// <param name="outView">The output view for the reports.</param>
        /// <returns>true if successful; false otherwise.</returns>
        public static bool View(int patientId, int interactionId, List<DateTime> inactiveDays, 
            out PatientSummarizedTherapyDataView outView)
        {
            bool retVal = false;
            outView = null;

            try
            {
                PatientSummarizedTherapyDataView returnView = new PatientSummarizedTherapyDataView(patientId, inactiveDays);
                // The PSTD is chosen by interaction rather than by date range; LoadView decides
                // whether the result can be used.
                PatientSummarizedTherapyData pstd =	SummarizedTherapyDataRetriever.GetPSTD(patientId, interactionId);

                if (returnView.LoadView(pstd))
                {
                    // outView is set before the prescription lookup; an exception there returns
                    // false while outView keeps the loaded view with no DeviceRxInteraction.
                    outView = returnView;

                    IRetrieveTherapyReportData itr = ReportsManagementFactory.GetObject<IRetrieveTherapyReportData>();
                    DeviceRxInteraction interaction = itr.GetPrescriptionFromPSTD(pstd, patientId);

                    outView.DeviceRxInteraction = interaction;
                    retVal = true;
                }  
            }
            catch (Exception e)
            {
                // if we get here we are in trouble
                Log.LogError(String.Format("PatientSummarizedTherapyDataViewing:View - System.Exception Caught PatientID: {0}, InteractionID: {1}",
                    patientId.ToString(), interactionId.ToString()), e, MethodBase.GetCurrentMethod().DeclaringType);
                // Every exception ends here and turns into a false result; nothing is rethrown.
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Given a patient and a PSTD Object, then parses the data converting it into a view.
        /// </summary>
        /// <param name="patientId">The patient Id.</param>
        /// <param name="pstd">The PSTD object that needs to be viewed.</param>
        /// <param name="outView">The output view for the reports.</param>
        /// <returns>true if successful; false otherwise.</returns>
        public static bool View(int patientId, PatientSummarizedTherapyData pstd, List<DateTime> inactiveDays, 
            out PatientSummarizedTherapyDataView outView)
        {
            bool retVal = false;
            outView = null;

            try
            {
                // No database retrieval happens here; the caller's PSTD is used as given, and
                // LoadView decides whether it can be used.
                PatientSummarizedTherapyDataView returnView = new PatientSummarizedTherapyDataView(patientId, inactiveDays);

                if (returnView.LoadView(pstd))
                {
                    // outView is set before the prescription lookup; an exception there returns
                    // false while outView keeps the loaded view with no DeviceRxInteraction.
                    outView = returnView;

                    IRetrieveTherapyReportData itr = ReportsManagementFactory.GetObject<IRetrieveTherapyReportData>();
                    DeviceRxInteraction interaction = itr.GetPrescriptionFromPSTD(pstd, patientId);

                    outView.DeviceRxInteraction = interaction;
                    retVal = true;
                }
            }
            catch (Exception e)
            {
                // if we get here we are in trouble
                Log.LogError(String.Format("PatientSummarizedTherapyDataViewing:View - System.Exception Caught PatientID: {0}",
                    patientId), e, MethodBase.GetCurrentMethod().DeclaringType);
                // Every exception ends here and turns into a false result; nothing is rethrown.
                retVal = false;
            }

            return retVal;
        }
    }
}
