using System;
using System.Collections.Generic;
using Philips.Respironics.ActiveReports.DataContainers.PatientSummarizedTherapyDataView;
using Philips.Respironics.TherapyDataContainers.PSTD;
using Philips.Respironics.TherapyDataContainers.PSTD.V3;
using Philips.Respironics.TherapyDataContainers.PSTD.V6;

namespace Encore.BL.Summarization.PTD.View
{
    /// <summary>
    /// A PSTD's sessions by calendar day, with the waveforms loaded for each day.
    /// </summary>
    public class DayView
    {
        private int _patientId;
        private SortedList<DateTime, TimeSpan> _dateOffsets;
        private SortedList<DateTime, SortedList<DateTime, DaySessionInfo>> _sessionsInDay = new SortedList<DateTime, SortedList<DateTime, DaySessionInfo>>();
        private SortedList<DateTime, SortedList<DateTime, ChannelSessionInfo>> _waveformsInDay = new SortedList<DateTime, SortedList<DateTime, ChannelSessionInfo>>();

        /// <summary>
        /// Lists each session of the PSTD, keyed by its start time, under every day that it touches.
        /// </summary>
        public DayView(int patientId, PatientSummarizedTherapyData pstd)
        {
            _patientId = patientId;
            _dateOffsets = pstd.DateOffsets;

            foreach (SessionInfoV3 session in pstd.Sessions)
            {
                DateTime sessionEnd = session.StartTime + session.Duration;
                DateTime day = session.StartTime.Date;
                do
                {
                    SortedList<DateTime, DaySessionInfo> sessionsInDay;
                    if (!_sessionsInDay.TryGetValue(day, out sessionsInDay))
                    {
                        sessionsInDay = new SortedList<DateTime, DaySessionInfo>();
                        _sessionsInDay.Add(day, sessionsInDay);
                    }
                    sessionsInDay.Add(session.StartTime, new DaySessionInfoV3(session));
                    day = day.AddDays(1);
                }
                while (day < sessionEnd);
            }
        }

        public int PatientId
        {
            get { return _patientId; }
        }

        /// <summary>
        /// Turns a device time into real time by the PSTD's date offsets.
        /// </summary>
        public DateOffsetAdjustments DateAdjustment
        {
            get { return AdjustDate; }
        }

        /// <summary>
        /// The channels of each waveform day by session start, filled by WaveFormView.
        /// </summary>
        public SortedList<DateTime, SortedList<DateTime, ChannelSessionInfo>> WaveformsInDay
        {
            get { return _waveformsInDay; }
        }

        /// <summary>
        /// Returns the sessions of every day.
        /// </summary>
        public IDictionary<DateTime, SortedList<DateTime, DaySessionInfo>> GetSessionsInDay()
        {
            return _sessionsInDay;
        }

        /// <summary>
        /// Returns the days with at least one session that has waveforms.
        /// </summary>
        public IDictionary<DateTime, SortedList<DateTime, DaySessionInfo>> GetDaysWithWaveForm()
        {
            SortedList<DateTime, SortedList<DateTime, DaySessionInfo>> days = new SortedList<DateTime, SortedList<DateTime, DaySessionInfo>>();
            foreach (KeyValuePair<DateTime, SortedList<DateTime, DaySessionInfo>> day in _sessionsInDay)
            {
                foreach (DaySessionInfo sessionInfo in day.Value.Values)
                {
                    SessionInfoV6 session = ((DaySessionInfoV3)sessionInfo).SessionInfo as SessionInfoV6;
                    if (session != null && session.HasWaveForm)
                    {
                        days.Add(day.Key, day.Value);
                        break;
                    }
                }
            }
            return days;
        }

        /// <summary>
        /// Adds the offset of the latest date offset entry at or before the date; no such entry
        /// leaves the date unchanged.
        /// </summary>
        private DateTime AdjustDate(DateTime date, DateAdjustmentHint hint)
        {
            TimeSpan offset = TimeSpan.Zero;
            foreach (KeyValuePair<DateTime, TimeSpan> entry in _dateOffsets)
            {
                if (entry.Key > date)
                {
                    break;
                }
                offset = entry.Value;
            }
            return date + offset;
        }
    }
}
