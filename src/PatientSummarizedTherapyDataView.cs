using System;
using System.Collections.Generic;
using Philips.Respironics.ActiveReports.DataContainers;
using Philips.Respironics.TherapyDataContainers.PSTD;

namespace Encore.BL.Summarization.PTD.View
{
    /// <summary>
    /// A patient's summarized therapy data as reports view it: the sessions by day and the prescription.
    /// </summary>
    public class PatientSummarizedTherapyDataView
    {
        private int _patientId;
        private List<DateTime> _inactiveDays;
        private DayView _dayView;

        public PatientSummarizedTherapyDataView(int patientId, List<DateTime> inactiveDays)
        {
            _patientId = patientId;
            _inactiveDays = inactiveDays;
        }

        public int PatientId
        {
            get { return _patientId; }
        }

        public List<DateTime> InactiveDays
        {
            get { return _inactiveDays; }
        }

        /// <summary>
        /// The sessions by day, set by LoadView.
        /// </summary>
        public DayView DayView
        {
            get { return _dayView; }
        }

        public DeviceRxInteraction DeviceRxInteraction { get; set; }

        /// <summary>
        /// Builds the day view from the PSTD.
        /// </summary>
        /// <returns>false for a null PSTD; true otherwise.</returns>
        public bool LoadView(PatientSummarizedTherapyData pstd)
        {
            if (pstd == null)
            {
                return false;
            }

            _dayView = new DayView(_patientId, pstd);
            return true;
        }
    }
}
