/*
 * Checks the three ways PatientSummarizedTherapyDataViewing.View builds a view: by patient and
 * date range, by patient and interaction, and from summarized data the caller passes in. xUnit
 * makes a fresh instance for each test, so the constructor clears patient 101 and stores four
 * sessions across two interactions before every test. The tests then read the view's sessions per
 * day, its waveform days and the device settings of the interaction it picked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Encore.BL.DataParsing;
using Encore.BL.Summarization.PTD.View;
using Philips.Respironics.ActiveReports.DataContainers.PatientSummarizedTherapyDataView;
using Philips.Respironics.TherapyDataContainers.PSTD;
using Philips.Respironics.TherapyDataContainers.PSTD.V6;
using Xunit;

namespace TherapyData.Tests
{
    public class PatientSummarizedTherapyDataViewingTests
    {
        private const int Patient = 101;
        private static readonly DateTime March1 = new DateTime(2026, 3, 1);
        private static readonly DateTime March2 = new DateTime(2026, 3, 2);

        public PatientSummarizedTherapyDataViewingTests()
        {
            Db.Reset(Patient);
            Db.Insert("therapy_session", Patient, 1011, 1, March1.AddHours(8), TimeSpan.FromHours(1), false);
            // Session 2 runs from 23:00 to 02:00 and is the only session with waveforms. Because
            // it crosses midnight, it must appear under both March 1 and March 2.
            Db.Insert("therapy_session", Patient, 1012, 2, March1.AddHours(23), TimeSpan.FromHours(3), true);
            Db.Insert("therapy_session", Patient, 1012, 3, March2.AddHours(22), TimeSpan.FromHours(1), false);
            // 25 hours after the start of March 2 is 01:00 on March 3, outside the range the first
            // test asks for.
            Db.Insert("therapy_session", Patient, 1012, 4, March2.AddHours(25), TimeSpan.FromHours(1), false);
            Db.Insert("device_setting", 1011, "Mode", "CPAP");
            Db.Insert("device_setting", 1012, "Mode", "APAP");
        }

        /// <summary>
        /// Casts each session to DaySessionInfoV3, so a session of any other type fails the test
        /// with an InvalidCastException. The ids come out in the day's stored order.
        /// </summary>
        private static uint[] SessionIds(PatientSummarizedTherapyDataView view, DateTime day)
        {
            return view.DayView.GetSessionsInDay()[day].Values.Select(s => ((DaySessionInfoV3)s).SessionInfo.SessionID).ToArray();
        }

        [Fact]
        public void ViewByDateRangeListsSessionsUnderEveryDayTheyTouchWithTheLaterPrescription()
        {
            PatientSummarizedTherapyDataView view;
            Assert.True(PatientSummarizedTherapyDataViewing.View(Patient, new EncoreDay(March1), new EncoreDay(March2), new List<DateTime>(), out view));

            // Session 4 on March 3 lies past the range end, so only two days are keyed.
            Assert.Equal(new[] { March1, March2 }, view.DayView.GetSessionsInDay().Keys);
            Assert.Equal(new uint[] { 1, 2 }, SessionIds(view, March1));
            Assert.Equal(new uint[] { 2, 3 }, SessionIds(view, March2));
            Assert.Equal(new[] { March1, March2 }, view.DayView.GetDaysWithWaveForm().Keys);
            Assert.Equal(Patient, view.DeviceRxInteraction.PatientId);
            // Both interactions have sessions in the range; 1012, whose sessions come later, is
            // the one expected.
            Assert.Equal(1012, view.DeviceRxInteraction.InteractionId);
            Assert.Equal("APAP", view.DeviceRxInteraction.Settings["Mode"]);
        }

        [Fact]
        public void ViewByDateRangeWithoutSessionsGivesFalseAndNoView()
        {
            PatientSummarizedTherapyDataView view;
            Assert.False(PatientSummarizedTherapyDataViewing.View(Patient, new EncoreDay(March1.AddDays(-5)), new EncoreDay(March1.AddDays(-1)), new List<DateTime>(), out view));
            Assert.Null(view);
        }

        [Fact]
        public void ViewByInteractionHoldsOnlyThatInteraction()
        {
            PatientSummarizedTherapyDataView view;
            Assert.True(PatientSummarizedTherapyDataViewing.View(Patient, 1011, new List<DateTime>(), out view));

            Assert.Equal(new[] { March1 }, view.DayView.GetSessionsInDay().Keys);
            Assert.Equal(new uint[] { 1 }, SessionIds(view, March1));
            // Session 1 was stored without waveforms, so no day is listed.
            Assert.Empty(view.DayView.GetDaysWithWaveForm());
            Assert.Equal("CPAP", view.DeviceRxInteraction.Settings["Mode"]);
        }

        [Fact]
        public void ViewFromPSTDUsesTheCallersDataAndRefusesNone()
        {
            PatientSummarizedTherapyData pstd = new PatientSummarizedTherapyData();
            pstd.InteractionId = 77;
            pstd.Sessions.Add(new SessionInfoV6(5, March1.AddHours(20), TimeSpan.FromHours(2), true));
            pstd.DeviceSettings.Add("Mode", "BiPAP");
            List<DateTime> inactiveDays = new List<DateTime> { March2 };

            PatientSummarizedTherapyDataView view;
            // Patient 7 has no database rows, so everything checked here comes from pstd.
            Assert.True(PatientSummarizedTherapyDataViewing.View(7, pstd, inactiveDays, out view));
            Assert.Equal(new uint[] { 5 }, SessionIds(view, March1));
            Assert.Equal(77, view.DeviceRxInteraction.InteractionId);
            Assert.Equal("BiPAP", view.DeviceRxInteraction.Settings["Mode"]);

            Assert.False(PatientSummarizedTherapyDataViewing.View(7, null, inactiveDays, out view));
            Assert.Null(view);
        }
    }
}
