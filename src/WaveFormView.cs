/*
 * Builds, for each day that a DayView reports as having waveform data, a list of channel sessions
 * sorted by start time, and stores it in that view's WaveformsInDay. The channels come from one of
 * two places: new objects built from an in-memory PatientTherapyDeviceData, or the data-access
 * object resolved through DIContext, queried either by patient and day or by interaction id. Each
 * session's wavelets have their start times shifted through the dateAdjustment delegate. Any part
 * of a session or wavelet lying before the day's midnight or past the next midnight is then
 * trimmed. Helpers report failure as false, and any single failure drops the whole day; exceptions
 * within a day are logged and that day is skipped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Philips.Respironics.ActiveReports.DataContainers;
using Philips.Respironics.ActiveReports.DataContainers.PatientSummarizedTherapyDataView;
using Philips.Respironics.TherapyDataContainers.PTD;
using Philips.Respironics.TherapyDataContainers.PSTD;
using Philips.Respironics.TherapyDataContainers.PSTD.V3;
using Philips.Respironics.TherapyDataContainers.PSTD.V6;
using Encore.Logger;
using Encore.DAL.Interface.PatientTherapyData;
using Encore.DI;
using Philips.Respironics.TherapyDataContainers.PTD.Periodic;
using System.Diagnostics.CodeAnalysis;

namespace Encore.BL.Summarization.PTD.View
{
    public class WaveFormView
    {
        /// <summary>
        /// In-memory device data; when non-null, the first GetDayWaveform overload builds channels
        /// from it instead of querying storage. Set through PTD or GetWaveforms(ptd).
        /// </summary>
        private PatientTherapyDeviceData _ptd;
        /// <summary>
        /// Delegate that maps a raw wavelet start to its adjusted time; when null,
        /// AdjustWaveformInDay returns false, so no day receives waveforms.
        /// </summary>
        private DateOffsetAdjustments dateAdjustment;
        /// <summary>
        /// Supplies the days and sessions and receives the results; only the DayView constructor
        /// assigns it.
        /// </summary>
        private DayView _dayView;
        /// <summary>
        /// Stays -1 unless a constructor sets it; it is passed to the storage query made by patient
        /// and day.
        /// </summary>
        private int patientId = -1;

        #region Properties

        public PatientTherapyDeviceData PTD
        {
            get { return _ptd; }
            set { _ptd = value; }
        }

        #endregion Properties

        public WaveFormView(DayView dayView)
        {
            _dayView = dayView;
            patientId = dayView.PatientId;
            dateAdjustment = dayView.DateAdjustment;
        }

        /// <summary>
        /// Leaves _dayView unset, while every GetWaveforms overload dereferences _dayView, so those
        /// calls need an instance built with the DayView constructor.
        /// </summary>
        public WaveFormView(int patId, DateOffsetAdjustments dateOffsetApplication)
        {
            patientId = patId;
            dateAdjustment = dateOffsetApplication;
        }

        /// <summary>
        /// Uses _ptd when it is set and storage otherwise; a day whose GetDayWaveform returns false
        /// is simply not added to WaveformsInDay.
        /// </summary>
        public void GetWaveforms()
        {
            SortedList<DateTime, ChannelSessionInfo> dayChannels;

            foreach (DateTime day in _dayView.GetDaysWithWaveForm().Keys)
            {
                if (GetDayWaveform(day, out dayChannels))
                {
                    _dayView.WaveformsInDay.Add(day, dayChannels);
                }
            }
        }

        /// <summary>
        /// Fetches channels from storage by interaction id for every day, whatever _ptd holds.
        /// </summary>
        public void GetWaveforms(int interactionId)
        {
            SortedList<DateTime, ChannelSessionInfo> dayChannels;

            foreach (DateTime day in _dayView.GetDaysWithWaveForm().Keys)
            {
                if (GetDayWaveform(day, interactionId, out dayChannels))
                {
                    _dayView.WaveformsInDay.Add(day, dayChannels);
                }
            }
        }

        /// <summary>
        /// Stores ptd first, so each day's GetDayWaveform builds its channels from this data rather
        /// than querying storage.
        /// </summary>
        public void GetWaveforms(PatientTherapyDeviceData ptd)
        {
            _ptd = ptd;
            SortedList<DateTime, ChannelSessionInfo> dayChannels;

            foreach (DateTime day in _dayView.GetDaysWithWaveForm().Keys)
            {
                if (GetDayWaveform(day, out dayChannels))
                {
                    _dayView.WaveformsInDay.Add(day, dayChannels);
                }
            }
        }

        #region Private Functions

        /// <summary>
        /// A day missing from the session dictionary, or a session that is not a DaySessionInfoV3
        /// wrapping a SessionInfoV6, throws inside the try; the catch logs it and the day yields
        /// false with dayChannels null.
        /// </summary>
        private bool GetDayWaveform(DateTime day, out SortedList<DateTime, ChannelSessionInfo> dayChannels)
        {
            bool rt = false;
            dayChannels = null;
            try
            {
                IDictionary<DateTime, SortedList<DateTime, DaySessionInfo>> sessions = _dayView.GetSessionsInDay();
                IList<DaySessionInfo> dayWaveformSessions = new List<DaySessionInfo>();

                SortedList<DateTime, DaySessionInfo> sessionsInDay = sessions[day];

                foreach (DaySessionInfo sessionInfo in sessionsInDay.Values)
                {
                    // Only sessions flagged as having a waveform are kept; if none are, the method
                    // returns false without building or querying channels.
                    if (((SessionInfoV6)((DaySessionInfoV3)sessionInfo).SessionInfo).HasWaveForm)
                    {
                        dayWaveformSessions.Add(sessionInfo);
                    }
                }

                SortedList<DateTime, ChannelSessionInfo> channels;
                if (dayWaveformSessions.Count > 0)
                {
                    if (_ptd != null)
                    {
                        IDictionary<uint, List<Channel>> channelsets;
                        // New channel and wavelet objects are built for every day, because
                        // adjustment and pruning below rewrite wavelet start times and replace
                        // each channel's wavelet list.
                        CopyWavelets(out channelsets);

                        if (ViewWaveFormsInDay(day, dayWaveformSessions, channelsets, out channels))
                        {
                            rt = true;
                            dayChannels = channels;
                        }
                    }
                    else if (ViewWaveFormsInDay(day, dayWaveformSessions, out channels))
                    {
                        rt = true;
                        dayChannels = channels;
                    }
                }
            }
            catch (Exception exception)
            {
                // Any exception from lookup, casting, querying or pruning ends up here, and the
                // day is reported as having no waveforms.
                Log.LogError("WaveFormView:GetDayWaveform - SystemException Caught", exception, MethodBase.GetCurrentMethod().DeclaringType);
                rt = false;
            }

            return rt;
        }

        private bool GetDayWaveform(DateTime day, int interactionId, out SortedList<DateTime, ChannelSessionInfo> dayChannels)
        {
            bool rt = false;
            dayChannels = null;
            try
            {
                IDictionary<DateTime, SortedList<DateTime, DaySessionInfo>> sessions = _dayView.GetSessionsInDay();
                IList<DaySessionInfo> dayWaveformSessions = new List<DaySessionInfo>();

                SortedList<DateTime, DaySessionInfo> sessionsInDay = sessions[day];

                foreach (DaySessionInfo sessionInfo in sessionsInDay.Values)
                {
                    if (((SessionInfoV6)((DaySessionInfoV3)sessionInfo).SessionInfo).HasWaveForm)
                    {
                        dayWaveformSessions.Add(sessionInfo);
                    }
                }

                SortedList<DateTime, ChannelSessionInfo> channels;
                // The && short-circuits, so storage is queried only when at least one session in
                // the day has a waveform.
                if (dayWaveformSessions.Count > 0 && ViewWaveFormsInDay(day, dayWaveformSessions, interactionId, out channels))
                {
                    rt = true;
                    dayChannels = channels;
                }
            }
            catch (Exception exception)
            {
                Log.LogError("WaveFormView:GetDayWaveform - SystemException Caught", exception, MethodBase.GetCurrentMethod().DeclaringType);
                rt = false;
            }

            return rt;
        }

        /// <summary>
        /// Collects the SessionID of each waveform session, queries storage by patient and day, and
        /// passes the returned channel sets to the overload that builds the sessions. It is false
        /// if either the query or that build fails.
        /// </summary>
        private bool ViewWaveFormsInDay(DateTime day, IList<DaySessionInfo> sessionsWithWaveForm,
            out SortedList<DateTime, ChannelSessionInfo> channels)
        {
            channels = null;
            IPTDDataAccess ptdData = (IPTDDataAccess)DIContext.GetObject("PTDDataAccess");
            IDictionary<uint, List<Channel>> channelSets = null;
            List<uint> sessionsIds = new List<uint>();

            foreach (DaySessionInfo sessionInfo in sessionsWithWaveForm)
            {
                sessionsIds.Add(((SessionInfoV6)((DaySessionInfoV3)sessionInfo).SessionInfo).SessionID);
            }

            if (ptdData.GetAllWaveFormChannels(patientId, day, sessionsIds, ref channelSets) &&
                ViewWaveFormsInDay(day, sessionsWithWaveForm, channelSets, out channels))
            {
                return true;
            }

            return false;
        }

        private bool ViewWaveFormsInDay(DateTime day, IList<DaySessionInfo> sessionsWithWaveForm, int interactionId, out SortedList<DateTime, ChannelSessionInfo> channels)
        {
            channels = null;
            IPTDDataAccess ptdData = (IPTDDataAccess)DIContext.GetObject("PTDDataAccess");
            IDictionary<uint, List<Channel>> channelSets = null;
            List<uint> sessionsIds = new List<uint>();

            foreach (DaySessionInfo sessionInfo in sessionsWithWaveForm)
            {
                sessionsIds.Add(((SessionInfoV6)((DaySessionInfoV3)sessionInfo).SessionInfo).SessionID);
            }


            // The same flow as the patient-and-day overload, but the query is keyed by interaction
            // id.
            if (ptdData.GetAllWaveformChannels(interactionId, sessionsIds, ref channelSets) && ViewWaveFormsInDay(day, sessionsWithWaveForm, channelSets, out channels))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// For each session, looks up its channel list by SessionID, so an id absent from
        /// sessionsWaveforms fails the whole day. It wraps the list in a ChannelSessionInfo,
        /// adjusts the wavelet times, prunes if needed, and keys the result by start time. Two
        /// sessions with the same start make SortedList.Add throw, which GetDayWaveform catches.
        /// </summary>
        private bool ViewWaveFormsInDay(DateTime day, IList<DaySessionInfo> sessionsWithWaveForm, IDictionary<uint, List<Channel>> sessionsWaveforms, out SortedList<DateTime, ChannelSessionInfo> channels)
        {
            channels = null;

            if (sessionsWithWaveForm == null)
            {
                return false;
            }

            SortedList<DateTime, ChannelSessionInfo> tempChannels = new SortedList<DateTime, ChannelSessionInfo>();
            foreach (DaySessionInfo sessionInfo in sessionsWithWaveForm)
            {
                SessionInfoV6 session = (SessionInfoV6)((DaySessionInfoV3)sessionInfo).SessionInfo;
                List<Channel> sessionWaveforms;
                if (!sessionsWaveforms.TryGetValue(session.SessionID, out sessionWaveforms))
                {
                    return false;
                }

                ChannelSessionInfo channelSession = new ChannelSessionInfo(session.StartTime,
                    session.Duration, session.SessionID);

                channelSession.Channels = sessionWaveforms;

                if (!AdjustWaveformInDay(channelSession))
                {
                    return false;
                }

                // Post adjustment, prune any part of this session that lies outside this day
                DateTime adjStart = channelSession.StartTime;
                // The session bounds come from session.StartTime and Duration as stored; only the
                // wavelets inside the channels were passed through dateAdjustment.
                DateTime adjEnd = channelSession.StartTime + channelSession.Duration;
                DateTime dayEnd = day + TimeSpan.FromDays(1);
                // An end exactly at the next midnight also triggers pruning. Example: with day at
                // 00:00, a session starting at 23:00 the evening before and lasting 3 h has
                // adjStart < day, so it is pruned to 00:00 with 2 h.
                if (adjStart < day || adjEnd >= dayEnd)
                {
                    if (!PruneWaveformDaySpillover(day, channelSession))
                    {
                        return false;
                    }
                }

                tempChannels.Add(channelSession.StartTime, channelSession);
            }
            channels = tempChannels;
            return true;
        }

        /// <summary>
        /// Every channel must be a PeriodicChannel or a CompressedChannel; any other subtype, a
        /// null info or a null dateAdjustment fails. An empty Channels list returns true.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        private bool AdjustWaveformInDay(ChannelSessionInfo info)
        {
            if (info == null || dateAdjustment == null)
            {
                return false;
            }

            foreach (Channel channel in info.Channels)
            {
                if (channel is PeriodicChannel)
                {
                    if (!AdjustPeriodicWaveformInDay((PeriodicChannel)channel))
                    {
                        return false;
                    }
                }
                else if (channel is CompressedChannel)
                {
                    if (!AdjustCompressedWaveformInDay((CompressedChannel)channel))
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Each wavelet is changed in place with a start from dateAdjustment using the
        /// PrecedingGapCheck hint. The list is rebuilt because its keys must match the new starts;
        /// two wavelets mapped to the same start make Add throw.
        /// </summary>
        private bool AdjustPeriodicWaveformInDay(PeriodicChannel channel)
        {
            if (channel == null)
            {
                return false;
            }

            SortedList<DateTime, PeriodicWavelet> adjustedWavelets = new SortedList<DateTime, PeriodicWavelet>();
            foreach (PeriodicWavelet wavelet in channel.WaveLets.Values)
            {
                wavelet.SetStartTime(dateAdjustment(wavelet.Start,
                    DateAdjustmentHint.PrecedingGapCheck));
                adjustedWavelets.Add(wavelet.Start, wavelet);
            }
            channel.Set(adjustedWavelets);
            return true;
        }

        /// <summary>
        /// Same as the periodic version, for compressed wavelets: starts are rewritten in place and
        /// the channel's list is re-keyed by the adjusted starts.
        /// </summary>
        private bool AdjustCompressedWaveformInDay(CompressedChannel channel)
        {
            if (channel == null)
            {
                return false;
            }

            SortedList<DateTime, CompressedWavelet> adjustedWavelets = new SortedList<DateTime, CompressedWavelet>();
            foreach (CompressedWavelet wavelet in channel.WaveLets.Values)
            {
                wavelet.SetStartTime(dateAdjustment(wavelet.Start,
                    DateAdjustmentHint.PrecedingGapCheck));
                adjustedWavelets.Add(wavelet.Start, wavelet);
            }
            channel.Set(adjustedWavelets);
            return true;
        }

        /// <summary>
        /// First clips the session's own start and duration to the day, then clips every channel's
        /// wavelets; channel types are handled as in AdjustWaveformInDay.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        private bool PruneWaveformDaySpillover(DateTime day, ChannelSessionInfo info)
        {
            if (info == null)
            {
                return false;
            }

            // A start before the day is clamped to midnight, and the duration loses what the clamp
            // cut. The duration is then cut by how far the end passes the next midnight.
            if (info.StartTime < day)
            {
                // Example: with day at 00:00, a start at 22:30 the evening before with 4 h
                // duration becomes a 00:00 start with 4 h - 1.5 h = 2.5 h.
                info.Duration = info.Duration - (day - info.StartTime);
                info.StartTime = day;
            }

            DateTime dayEnd = day + TimeSpan.FromDays(1);
            DateTime sessionEnd = info.StartTime + info.Duration;
            // Example: a session from 22:00 lasting 3.5 h ends 1.5 h past the next midnight, so
            // the duration drops to 2 h and the end lands exactly on dayEnd. An end exactly at
            // dayEnd gives a zero cut.
            if (sessionEnd >= dayEnd)
            {
                TimeSpan diff = sessionEnd - dayEnd;
                info.Duration = info.Duration - diff;
            }

            foreach (Channel channel in info.Channels)
            {
                if (channel is PeriodicChannel)
                {
                    if (!PrunePeriodicWaveformDaySpillover(day, (PeriodicChannel)channel))
                    {
                        return false;
                    }
                }
                else if (channel is CompressedChannel)
                {
                    if (!PruneCompressedWaveformDaySpillover(day, (CompressedChannel)channel))
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Sorts each wavelet by its start, then by the end computed before any trimming. A wavelet
        /// that lies wholly before the day or starts at or after the next midnight is dropped. One
        /// that starts before midnight and ends after it is trimmed at the front, and one that ends
        /// at or past the next midnight is trimmed at the back; both trims can hit the same
        /// wavelet. Survivors are re-keyed by their possibly moved start.
        /// </summary>
        private bool PrunePeriodicWaveformDaySpillover(DateTime day, PeriodicChannel channel)
        {
            if (channel == null)
            {
                return false;
            }
            DateTime dayEnd = day + TimeSpan.FromDays(1);

            SortedList<DateTime, PeriodicWavelet> adjustedWavelets = new SortedList<DateTime, PeriodicWavelet>();
            foreach (PeriodicWavelet wavelet in channel.WaveLets.Values)
            {
                DateTime waveletStart = wavelet.Start;
                // The end is fixed here, so the trailing check below still uses the untrimmed end
                // even after a leading trim has moved the start.
                DateTime waveletEnd = wavelet.Start + channel.DurationOfWavelet(wavelet);

                if (waveletStart < day)
                {
                    if (waveletEnd <= day)
                    {
                        continue;
                    }
                    else
                    {
                        if (!PrunePeriodicWaveletfromLead(day, wavelet, channel))
                        {
                            return false;
                        }
                    }
                }
                else if (waveletStart >= day && waveletStart < dayEnd)
                {
                }
                else if (waveletStart >= dayEnd)
                {
                    continue;
                }
                else
                {
                    return false;
                }

                if (waveletEnd < day)
                {
                    continue;
                }
                else if (waveletEnd >= day && waveletEnd < dayEnd)
                {
                }
                else if (waveletEnd >= dayEnd)
                {
                    if (!PrunePeriodicWaveletfromTrail(day, wavelet, channel))
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
                adjustedWavelets.Add(wavelet.Start, wavelet);
            }
            channel.Set(adjustedWavelets);
            return true;
        }

        /// <summary>
        /// Drops the whole sample periods that fall before midnight and restamps the wavelet at
        /// midnight. Example: with a 40 ms period and a start 100 ms before the day, 100 / 40 = 2
        /// samples are removed by integer division. The remaining samples are put into PeriodicData
        /// through GetRange, counted from entriesToRemove.
        /// </summary>
        private bool PrunePeriodicWaveletfromLead(DateTime day, PeriodicWavelet wavelet, PeriodicChannel channel)
        {
            if (channel == null || wavelet == null)
            {
                return false;
            }

            TimeSpan diff = day - wavelet.Start;
            // diff is positive here because the caller only comes here for a start before the day,
            // so the cast to uint keeps the value.
            uint durationInMs = (uint)diff.TotalMilliseconds;
            uint periodInMs = channel.ChannelInfo.PeriodInMilliseconds;
            int entriesToRemove = (int)(durationInMs / periodInMs);

            List<float> oldData = wavelet.PeriodicData;
            List<float> newData = oldData.GetRange(entriesToRemove, oldData.Count - entriesToRemove);

            wavelet.SetStartTime(day);
            wavelet.PeriodicData = newData;
            return true;
        }

        /// <summary>
        /// Removes whole sample periods from the end of PeriodicData, in place, and leaves the
        /// start unchanged. Example: with a 40 ms period and an end 90 ms past the next midnight,
        /// 90 / 40 = 2 samples are removed.
        /// </summary>
        private bool PrunePeriodicWaveletfromTrail(DateTime day, PeriodicWavelet wavelet, PeriodicChannel channel)
        {
            if (channel == null || wavelet == null)
            {
                return false;
            }

            uint periodInMs = channel.ChannelInfo.PeriodInMilliseconds;

            DateTime dayEnd = day + TimeSpan.FromDays(1);
            // The end is recomputed from the wavelet as it now stands, after any leading trim made
            // earlier in the same pass.
            DateTime waveletEnd = wavelet.Start + channel.DurationOfWavelet(wavelet);

            TimeSpan diff = waveletEnd - dayEnd;
            uint durationInMs = (uint)diff.TotalMilliseconds;
            int entriesToRemove = (int)(durationInMs / periodInMs);

            List<float> oldData = wavelet.PeriodicData;
            oldData.RemoveRange(oldData.Count - entriesToRemove, entriesToRemove);

            return true;
        }

        private bool PruneCompressedWaveformDaySpillover(DateTime day, CompressedChannel channel)
        {
            if (channel == null)
            {
                return false;
            }
            DateTime dayEnd = day + TimeSpan.FromDays(1);

            SortedList<DateTime, CompressedWavelet> adjustedWavelets = new SortedList<DateTime, CompressedWavelet>();
            foreach (CompressedWavelet wavelet in channel.WaveLets.Values)
            {
                DateTime waveletStart = wavelet.Start;
                DateTime waveletEnd = wavelet.Start + CompressedChannel.DurationOfWavelet(wavelet);

                if (waveletStart < day)
                {
                    if (waveletEnd <= day)
                    {
                        continue;
                    }
                    else
                    {
                        if (!PruneCompressedWaveletfromLead(day, wavelet, channel))
                        {
                            return false;
                        }
                    }
                }
                else if (waveletStart >= day && waveletStart < dayEnd)
                {
                }
                else if (waveletStart >= dayEnd)
                {
                    continue;
                }
                else
                {
                    return false;
                }

                if (waveletEnd < day)
                {
                    continue;
                }
                else if (waveletEnd >= day && waveletEnd < dayEnd)
                {
                }
                else if (waveletEnd >= dayEnd)
                {
                    if (!PruneCompressedWaveletfromTrail(day, wavelet, channel))
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
                adjustedWavelets.Add(wavelet.Start, wavelet);
            }
            channel.Set(adjustedWavelets);
            return true;
        }

        /// <summary>
        /// A compressed wavelet carries an explicit Duration, so a leading trim shortens it by the
        /// part before midnight and restamps the start. Example: a start 10 s before the day loses
        /// 10 s and moves to 00:00.
        /// </summary>
        private bool PruneCompressedWaveletfromLead(DateTime day, CompressedWavelet wavelet, CompressedChannel channel)
        {
            if (channel == null || wavelet == null)
            {
                return false;
            }

            TimeSpan diff = day - wavelet.Start;
            wavelet.Duration = wavelet.Duration - diff;

            wavelet.SetStartTime(day);

            return true;
        }

        /// <summary>
        /// Shortens Duration by how far the end passes the next midnight, so the trimmed wavelet
        /// ends exactly at dayEnd. Example: an end 30 s past midnight loses 30 s.
        /// </summary>
        private bool PruneCompressedWaveletfromTrail(DateTime day, CompressedWavelet wavelet, CompressedChannel channel)
        {
            if (channel == null || wavelet == null)
            {
                return false;
            }

            DateTime dayEnd = day + TimeSpan.FromDays(1);
            DateTime waveletEnd = wavelet.Start + CompressedChannel.DurationOfWavelet(wavelet);

            TimeSpan diff = waveletEnd - dayEnd;
            wavelet.Duration = wavelet.Duration - diff;

            return true;
        }

        /// <summary>
        /// For every channel set id in PTD, builds new PeriodicChannel and CompressedChannel
        /// objects with new wavelets. Periodic wavelets are constructed from their start and the
        /// data over offset 0 to the full count; compressed ones from start, duration and value.
        /// Channels of any other type are left out of the new set. PTD must be non-null, which
        /// GetDayWaveform checks before calling.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        private void CopyWavelets(out IDictionary<uint, List<Channel>> channelSets)
        {
            channelSets = new Dictionary<uint, List<Channel>>();

            foreach (uint id in this.PTD.ChannelSets.Keys)
            {
                List<Channel> currentSet = this.PTD.ChannelSets[id];
                List<Channel> newSet = new List<Channel>();
                foreach (Channel current in currentSet)
                {
                    if (current is PeriodicChannel)
                    {
                        PeriodicChannel currentChannel = (PeriodicChannel)current;
                        PeriodicChannel newChannel = new PeriodicChannel(currentChannel.ChannelInfo);
                        foreach (PeriodicWavelet wavelet in currentChannel.WaveLets.Values)
                        {
                            newChannel.WaveLets.Add(wavelet.Start,
                                new PeriodicWavelet(wavelet.Start, wavelet.PeriodicData, 0, wavelet.PeriodicData.Count));
                        }
                        newSet.Add(newChannel);
                    }
                    else if (current is CompressedChannel)
                    {
                        CompressedChannel currentChannel = (CompressedChannel)current;
                        CompressedChannel newChannel = new CompressedChannel(currentChannel.ChannelInfo);
                        foreach (CompressedWavelet wavelet in currentChannel.WaveLets.Values)
                        {
                            newChannel.WaveLets.Add(wavelet.Start,
                                new CompressedWavelet(wavelet.Start, wavelet.Duration, wavelet.Value));
                        }
                        newSet.Add(newChannel);
                    }
                }
                channelSets.Add(id, newSet);
            }
        }

        #endregion Private Functions

    }
}
