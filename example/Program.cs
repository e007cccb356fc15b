/*
 * Reads a patient id plus either an interaction id or a start and end day from the command line,
 * loads that patient's view through PatientSummarizedTherapyDataViewing, and prints each day's
 * sessions and then the prescription settings. It then loads waveforms in a second step through
 * WaveFormView over the same DayView, in the same mode as the view, and prints the channels it
 * finds in DayView.WaveformsInDay. The exit code is 2 for bad arguments, 1 when there is no data
 * and 0 on success.
 */
using System;
using System.Collections.Generic;
using Encore.BL.DataParsing;
using Encore.BL.Summarization.PTD.View;
using Philips.Respironics.ActiveReports.DataContainers.PatientSummarizedTherapyDataView;
using Philips.Respironics.TherapyDataContainers.PSTD.V6;
using Philips.Respironics.TherapyDataContainers.PTD;
using Philips.Respironics.TherapyDataContainers.PTD.Periodic;

namespace Example
{
    /// <summary>
    /// The library's one short example: loads a patient's view by date range or by interaction,
    /// then its waveforms, from the database that db/setup.sh made, and prints them.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int patientId;
            // These start with values because only one branch of the ternary below assigns them,
            // and the compiler needs them definitely assigned before the View calls.
            int interactionId = 0;
            DateTime start = DateTime.MinValue;
            DateTime end = DateTime.MinValue;
            bool byInteraction = args.Length == 2;
            // Two arguments select interaction mode and three select date-range mode; any other
            // count fails before args[0] is touched, so short input never indexes past the array.
            if (!((byInteraction || args.Length == 3) && int.TryParse(args[0], out patientId) && (byInteraction
                ? int.TryParse(args[1], out interactionId) : DateTime.TryParse(args[1], out start) && DateTime.TryParse(args[2], out end))))
            {
                Console.Error.WriteLine("usage: dotnet run --project example -- PATIENT START_DAY END_DAY");
                Console.Error.WriteLine("       dotnet run --project example -- PATIENT INTERACTION");
                return 2;
            }

            PatientSummarizedTherapyDataView view;
            bool loaded = byInteraction
                ? PatientSummarizedTherapyDataViewing.View(patientId, interactionId, new List<DateTime>(), out view)
                : PatientSummarizedTherapyDataViewing.View(patientId, new EncoreDay(start), new EncoreDay(end), new List<DateTime>(), out view);
            if (!loaded)
            {
                // The join echoes every argument after the patient id, so "7 12" prints "No data
                // for patient 7 and 12".
                Console.WriteLine(String.Format("No data for patient {0} and {1}", patientId, String.Join(" ", args, 1, args.Length - 1)));
                return 1;
            }

            // DayView lists a session under each day it touches, so a session that crosses
            // midnight prints under both days.
            foreach (KeyValuePair<DateTime, SortedList<DateTime, DaySessionInfo>> day in view.DayView.GetSessionsInDay())
            {
                Console.WriteLine(String.Format("Day {0:yyyy-MM-dd}", day.Key));
                foreach (DaySessionInfo sessionInfo in day.Value.Values)
                {
                    // DayView wraps every session in DaySessionInfoV3, and PTDDataAccess reads
                    // sessions as SessionInfoV6; a session of any other type would make this cast
                    // throw InvalidCastException.
                    SessionInfoV6 session = (SessionInfoV6)((DaySessionInfoV3)sessionInfo).SessionInfo;
                    Console.WriteLine(String.Format("  session {0}: start {1:yyyy-MM-dd HH:mm:ss}, duration {2}, {3}", session.SessionID,
                        session.StartTime, session.Duration, session.HasWaveForm ? "waveform" : "no waveform"));
                }
            }

            Console.WriteLine(String.Format("Prescription: interaction {0}", view.DeviceRxInteraction.InteractionId));
            foreach (KeyValuePair<string, string> setting in view.DeviceRxInteraction.Settings)
            {
                Console.WriteLine(String.Format("  {0} = {1}", setting.Key, setting.Value));
            }

            WaveFormView waveForms = new WaveFormView(view.DayView);
            // The waveform query must use the same selection as the view, so the interaction id or
            // the date range picks the overload here.
            if (byInteraction)
            {
                waveForms.GetWaveforms(interactionId);
            }
            else
            {
                waveForms.GetWaveforms();
            }

            foreach (KeyValuePair<DateTime, SortedList<DateTime, ChannelSessionInfo>> day in view.DayView.WaveformsInDay)
            {
                Console.WriteLine(String.Format("Waveforms {0:yyyy-MM-dd}", day.Key));
                foreach (ChannelSessionInfo channelSession in day.Value.Values)
                {
                    Console.WriteLine(String.Format("  session {0}: start {1:yyyy-MM-dd HH:mm:ss}, duration {2}", channelSession.SessionID,
                        channelSession.StartTime, channelSession.Duration));
                    foreach (Channel channel in channelSession.Channels)
                    {
                        // The `as` yields null for a compressed channel, which the else branch
                        // handles.
                        PeriodicChannel periodic = channel as PeriodicChannel;
                        if (periodic != null)
                        {
                            int samples = 0;
                            foreach (PeriodicWavelet wavelet in periodic.WaveLets.Values)
                            {
                                // The counts add up across wavelets, so wavelets of 250 and 100
                                // samples print "2 wavelets, 350 samples".
                                samples += wavelet.PeriodicData.Count;
                            }
                            Console.WriteLine(String.Format("    periodic: {0} wavelets, {1} samples", periodic.WaveLets.Count, samples));
                        }
                        else
                        {
                            // ReadChannels creates only periodic and compressed channels, so this
                            // cast holds for channels read from the database.
                            CompressedChannel compressed = (CompressedChannel)channel;
                            TimeSpan total = TimeSpan.Zero;
                            foreach (CompressedWavelet wavelet in compressed.WaveLets.Values)
                            {
                                total += wavelet.Duration;
                            }
                            Console.WriteLine(String.Format("    compressed: {0} wavelets, {1} in all", compressed.WaveLets.Count, total));
                        }
                    }
                }
            }

            return 0;
        }
    }
}
