/*
 * Checks that WaveFormView fills DayView.WaveformsInDay the same way in three cases: when it loads
 * wavelets by the day view's sessions, when it loads them by one interaction, and when it takes
 * them from device data the caller builds. The constructor stores one periodic and one compressed
 * wavelet for session 1, plus three date offsets. Each test loads a day view and calls
 * GetWaveforms, and AssertTrimmed then checks the shift to real time and the cut at midnight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Encore.BL.DataParsing;
using Encore.BL.Summarization.PTD.View;
using Philips.Respironics.ActiveReports.DataContainers.PatientSummarizedTherapyDataView;
using Philips.Respironics.TherapyDataContainers.PTD;
using Philips.Respironics.TherapyDataContainers.PTD.Periodic;
using Xunit;

namespace TherapyData.Tests
{
    /// <summary>
    /// Session 1 runs from 23:00 to 02:00 real time; its wavelets are stored in device time, one
    /// hour earlier by the date offset in force. Session 2 has waveforms but no stored wavelets.
    /// </summary>
    public class WaveFormViewTests
    {
        private const int Patient = 201;
        private const int Interaction = 2011;
        /// <summary>
        /// The sample period in milliseconds is 30 minutes, so the six samples span three hours.
        /// </summary>
        private const int HalfHour = 1800000;
        private static readonly DateTime March1 = new DateTime(2026, 3, 1);
        private static readonly DateTime March2 = new DateTime(2026, 3, 2);
        private static readonly DateTime DeviceStart = March1.AddHours(22);
        private static readonly float[] Samples = { 1, 2, 3, 4, 5, 6 };

        public WaveFormViewTests()
        {
            Db.Reset(Patient);
            Db.Insert("therapy_session", Patient, Interaction, 1, March1.AddHours(23), TimeSpan.FromHours(3), true);
            Db.Insert("therapy_session", Patient, Interaction, 2, March1.AddDays(4), TimeSpan.FromHours(1), true);
            // The periodic row carries a period and samples and leaves the last two columns null.
            // The compressed row on the next line is the reverse, with a three-hour duration and a
            // value of 5.
            Db.Insert("wavelet", Interaction, 1, 0, DeviceStart, HalfHour, Samples, null, null);
            Db.Insert("wavelet", Interaction, 1, 1, DeviceStart, null, null, TimeSpan.FromHours(3), 5f);
            // Only the one-hour March 1 offset may apply. The earlier 30-minute row and the later
            // five-hour row would each give other start times.
            Db.Insert("date_offset", Patient, new DateTime(2026, 1, 1), TimeSpan.FromMinutes(30));
            Db.Insert("date_offset", Patient, March1, TimeSpan.FromHours(1));
            Db.Insert("date_offset", Patient, new DateTime(2026, 4, 1), TimeSpan.FromHours(5));
        }

        private static DayView LoadedDayView()
        {
            PatientSummarizedTherapyDataView view;
            // The range reaches March 5 so that session 2 is in the view and its day's omission is
            // tested.
            Assert.True(PatientSummarizedTherapyDataViewing.View(Patient, new EncoreDay(March1), new EncoreDay(March1.AddDays(4)), new List<DateTime>(), out view));
            return view.DayView;
        }

        /// <summary>
        /// The session is cut at midnight, on each day with its wavelets moved one hour later and
        /// trimmed to the day; the day of session 2 is left out.
        /// </summary>
        private static void AssertTrimmed(DayView dayView)
        {
            Assert.Equal(new[] { March1, March2 }, dayView.WaveformsInDay.Keys);
            // Device 22:00 plus one hour is 23:00. At 30 minutes per sample, samples 1 and 2 fill
            // 23:00 to midnight, and samples 3 to 6 fill midnight to 02:00. The compressed three
            // hours split the same way, into one hour and two.
            AssertDay(dayView, March1, March1.AddHours(23), 1, new float[] { 1, 2 });
            AssertDay(dayView, March2, March2, 2, new float[] { 3, 4, 5, 6 });
        }

        private static void AssertDay(DayView dayView, DateTime day, DateTime start, int hours, float[] samples)
        {
            // Single requires exactly one session per day here and, below, exactly one wavelet per
            // channel.
            ChannelSessionInfo session = dayView.WaveformsInDay[day].Values.Single();
            Assert.Equal(start, session.StartTime);
            Assert.Equal(TimeSpan.FromHours(hours), session.Duration);
            PeriodicWavelet periodic = ((PeriodicChannel)session.Channels[0]).WaveLets.Values.Single();
            Assert.Equal(start, periodic.Start);
            Assert.Equal(samples, periodic.PeriodicData);
            // Channel 1 is the compressed one, matching the channel index in the stored rows and
            // the list order in the last test.
            CompressedWavelet compressed = ((CompressedChannel)session.Channels[1]).WaveLets.Values.Single();
            Assert.Equal(start, compressed.Start);
            Assert.Equal(TimeSpan.FromHours(hours), compressed.Duration);
        }

        [Fact]
        public void GetWaveformsByPatientAndDay()
        {
            DayView dayView = LoadedDayView();
            new WaveFormView(dayView).GetWaveforms();
            AssertTrimmed(dayView);
        }

        [Fact]
        public void GetWaveformsByInteraction()
        {
            DayView dayView = LoadedDayView();
            new WaveFormView(dayView).GetWaveforms(Interaction);
            AssertTrimmed(dayView);
        }

        [Fact]
        public void GetWaveformsFromPTDLeavesThePTDAsItWas()
        {
            PeriodicChannel periodic = new PeriodicChannel(new ChannelInfo(HalfHour));
            periodic.WaveLets.Add(DeviceStart, new PeriodicWavelet(DeviceStart, Samples.ToList(), 0, Samples.Length));
            CompressedChannel compressed = new CompressedChannel(new ChannelInfo(0));
            compressed.WaveLets.Add(DeviceStart, new CompressedWavelet(DeviceStart, TimeSpan.FromHours(3), 5f));
            PatientTherapyDeviceData ptd = new PatientTherapyDeviceData();
            ptd.ChannelSets.Add(1, new List<Channel> { periodic, compressed });

            DayView dayView = LoadedDayView();
            new WaveFormView(dayView).GetWaveforms(ptd);

            AssertTrimmed(dayView);
            // The caller's wavelets must still hold the device start, all six samples and three
            // hours after the day view's wavelets have been shifted and cut.
            Assert.Equal(DeviceStart, periodic.WaveLets.Values.Single().Start);
            Assert.Equal(Samples, periodic.WaveLets.Values.Single().PeriodicData);
            Assert.Equal(DeviceStart, compressed.WaveLets.Values.Single().Start);
            Assert.Equal(TimeSpan.FromHours(3), compressed.WaveLets.Values.Single().Duration);
        }
    }
}
