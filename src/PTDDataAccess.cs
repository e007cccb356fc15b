/*
 * Reads a patient's sessions, the device settings of one interaction and the patient's date
 * offsets into a PatientSummarizedTherapyData, and reads wavelet rows into per-session channel
 * lists, all from PostgreSQL through one shared NpgsqlDataSource. Each public method builds a
 * command with @id through Command, adds its own filter parameters and passes the command to
 * ReadPSTD or ReadChannels. Those two append ordering, and for wavelets a session filter, to the
 * SQL text, run it and dispose the command. They assign the ref only when rows were found.
 */
using System;
using System.Collections.Generic;
using Encore.DAL.Interface.PatientTherapyData;
using Npgsql;
using Philips.Respironics.TherapyDataContainers.PSTD;
using Philips.Respironics.TherapyDataContainers.PSTD.V6;
using Philips.Respironics.TherapyDataContainers.PTD;
using Philips.Respironics.TherapyDataContainers.PTD.Periodic;

namespace Encore.DAL.PatientTherapyData
{
    /// <summary>
    /// Reads patients' therapy data from the PostgreSQL database whose tables are in db/schema.sql.
    /// The connection string is the THERAPYDATA_CONNECTION environment variable, by default this machine's database.
    /// </summary>
    public class PTDDataAccess : IPTDDataAccess
    {
        /// <summary>
        /// ReadChannels reads these seven columns by position, so their order matters. The trailing
        /// space lets a JOIN or WHERE follow directly.
        /// </summary>
        private const string WaveletQuery = "SELECT w.session_id, w.channel, w.start_time, w.period_ms, w.data, w.duration, w.value FROM wavelet w ";
        /// <summary>
        /// The text ends in "AND " so each caller appends exactly one more condition; ReadPSTD
        /// reads the five columns by position.
        /// </summary>
        private const string SessionQuery = "SELECT interaction_id, session_id, start_time, duration, has_waveform FROM therapy_session WHERE patient_id = @id AND ";

        /// <summary>
        /// The data source is created once for the type, so the environment variable is read only
        /// then and later changes to it have no effect.
        /// </summary>
        private static readonly NpgsqlDataSource _dataSource = NpgsqlDataSource.Create(
            Environment.GetEnvironmentVariable("THERAPYDATA_CONNECTION") ?? "Host=localhost;Database=therapydata;Username=therapydata;Password=therapydata");

        /// <summary>
        /// Reads the channels of the given sessions among the patient's sessions that overlap the day.
        /// </summary>
        public bool GetAllWaveFormChannels(int patientId, DateTime day, List<uint> sessionIds, ref IDictionary<uint, List<Channel>> channelSets)
        {
            // A session overlaps the day when it starts before the next midnight and ends after
            // this one, so a session starting at 22:00 the previous day and lasting 3 hours is
            // read. The WHERE must already be present because ReadChannels appends an AND.
            NpgsqlCommand command = Command(WaveletQuery + "JOIN therapy_session s ON s.interaction_id = w.interaction_id AND s.session_id = w.session_id "
                + "WHERE s.patient_id = @id AND s.start_time < @dayEnd AND s.start_time + s.duration > @day", patientId);
            command.Parameters.AddWithValue("day", day);
            // The window is day to day plus 24 hours; a day given with a time of day shifts the
            // window by that time.
            command.Parameters.AddWithValue("dayEnd", day.AddDays(1));
            return ReadChannels(command, sessionIds, ref channelSets);
        }

        /// <summary>
        /// Reads the channels of the given sessions of the interaction.
        /// </summary>
        public bool GetAllWaveformChannels(int interactionId, List<uint> sessionIds, ref IDictionary<uint, List<Channel>> channelSets)
        {
            // Here @id carries the interaction id, because Command always names its parameter
            // "id"; no patient filter applies.
            return ReadChannels(Command(WaveletQuery + "WHERE w.interaction_id = @id", interactionId), sessionIds, ref channelSets);
        }

        /// <summary>
        /// Reads the PSTD of the patient's sessions that start from start up to, not including, end.
        /// </summary>
        public bool GetPSTD(int patientId, DateTime start, DateTime end, ref PatientSummarizedTherapyData pstd)
        {
            // The range is half-open; SummarizedTherapyDataRetriever passes the day after endDay
            // when the caller wants endDay included.
            NpgsqlCommand command = Command(SessionQuery + "start_time >= @start AND start_time < @end", patientId);
            command.Parameters.AddWithValue("start", start);
            command.Parameters.AddWithValue("end", end);
            return ReadPSTD(command, patientId, ref pstd);
        }

        /// <summary>
        /// Reads the PSTD of the patient's sessions of the interaction.
        /// </summary>
        public bool GetPSTD(int patientId, int interactionId, ref PatientSummarizedTherapyData pstd)
        {
            NpgsqlCommand command = Command(SessionQuery + "interaction_id = @interaction", patientId);
            command.Parameters.AddWithValue("interaction", interactionId);
            return ReadPSTD(command, patientId, ref pstd);
        }

        private static NpgsqlCommand Command(string sql, int id)
        {
            NpgsqlCommand command = _dataSource.CreateCommand(sql);
            command.Parameters.AddWithValue("id", id);
            return command;
        }

        /// <summary>
        /// The sessions as V6, the latest interaction among them with its device settings, and
        /// all of the patient's date offsets.
        /// </summary>
        private static bool ReadPSTD(NpgsqlCommand command, int patientId, ref PatientSummarizedTherapyData pstd)
        {
            PatientSummarizedTherapyData result = new PatientSummarizedTherapyData();
            // This must come after the caller's last WHERE condition, and it makes Sessions follow
            // start order.
            command.CommandText += " ORDER BY start_time";
            using (command)
            using (NpgsqlDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // InteractionId ends as the highest id among the rows; rows from interactions
                    // 3 and 5 give 5, whose settings are then loaded.
                    result.InteractionId = Math.Max(result.InteractionId, reader.GetInt32(0));
                    result.Sessions.Add(new SessionInfoV6((uint)reader.GetInt64(1), reader.GetDateTime(2), reader.GetTimeSpan(3), reader.GetBoolean(4)));
                }
            }

            // With no sessions the method returns before the settings and offsets queries, and
            // pstd keeps its old value.
            if (result.Sessions.Count == 0)
            {
                return false;
            }

            using (NpgsqlCommand settingsCommand = Command("SELECT name, value FROM device_setting WHERE interaction_id = @id", result.InteractionId))
            using (NpgsqlDataReader reader = settingsCommand.ExecuteReader())
            {
                while (reader.Read())
                {
                    // Dictionary.Add throws ArgumentException if two rows share a setting name.
                    result.DeviceSettings.Add(reader.GetString(0), reader.GetString(1));
                }
            }

            // All of the patient's offsets are loaded, not only those in the session range.
            // DayView's AdjustDate scans them in this sorted order, and a duplicate device_time
            // makes SortedList.Add throw.
            using (NpgsqlCommand offsetsCommand = Command("SELECT device_time, date_offset FROM date_offset WHERE patient_id = @id", patientId))
            using (NpgsqlDataReader reader = offsetsCommand.ExecuteReader())
            {
                while (reader.Read())
                {
                    result.DateOffsets.Add(reader.GetDateTime(0), reader.GetTimeSpan(1));
                }
            }

            pstd = result;
            return true;
        }

        /// <summary>
        /// One list of channels a session, in channel order: periodic where period_ms is set,
        /// compressed otherwise.
        /// </summary>
        private static bool ReadChannels(NpgsqlCommand command, List<uint> sessionIds, ref IDictionary<uint, List<Channel>> channelSets)
        {
            Dictionary<uint, List<Channel>> result = new Dictionary<uint, List<Channel>>();
            // Ordering by session, then channel, then start time is what lets the loop below spot
            // a new channel by comparing channel numbers with the previous row.
            command.CommandText += " AND w.session_id = ANY(@sessions) ORDER BY w.session_id, w.channel, w.start_time";
            // The ids are widened to long to match GetInt64 below; an empty list matches no rows,
            // so the method returns false.
            command.Parameters.AddWithValue("sessions", sessionIds.ConvertAll(id => (long)id));
            using (command)
            using (NpgsqlDataReader reader = command.ExecuteReader())
            {
                List<Channel> channels;
                Channel channel = null;
                // The value -1 matches no channel number, so the first row always opens a channel.
                int channelNumber = -1;
                while (reader.Read())
                {
                    uint sessionId = (uint)reader.GetInt64(0);
                    if (!result.TryGetValue(sessionId, out channels))
                    {
                        channels = new List<Channel>();
                        result.Add(sessionId, channels);
                        // Resetting here makes the same channel number in a new session open its
                        // own channel; rows (s1,ch0),(s1,ch0),(s1,ch1),(s2,ch1) give s1 two
                        // channels and s2 one.
                        channelNumber = -1;
                    }

                    if (reader.GetInt32(1) != channelNumber)
                    {
                        channelNumber = reader.GetInt32(1);
                        // A null period_ms gives a compressed channel with period 0; otherwise the
                        // channel is periodic with that period.
                        channel = reader.IsDBNull(3) ? new CompressedChannel(new ChannelInfo(0)) : new PeriodicChannel(new ChannelInfo((uint)reader.GetInt32(3)));
                        channels.Add(channel);
                    }

                    DateTime start = reader.GetDateTime(2);
                    PeriodicChannel periodic = channel as PeriodicChannel;
                    if (periodic != null)
                    {
                        List<float> data = reader.GetFieldValue<List<float>>(4);
                        // WaveLets is keyed by start time, so two rows with the same start in one
                        // channel make Add throw.
                        periodic.WaveLets.Add(start, new PeriodicWavelet(start, data, 0, data.Count));
                    }
                    else
                    {
                        ((CompressedChannel)channel).WaveLets.Add(start, new CompressedWavelet(start, reader.GetTimeSpan(5), reader.GetFloat(6)));
                    }
                }
            }

            // When no rows were read, channelSets keeps whatever the caller passed in.
            if (result.Count == 0)
            {
                return false;
            }

            channelSets = result;
            return true;
        }
    }
}
