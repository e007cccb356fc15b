using System;
using System.Collections.Generic;
using Philips.Respironics.TherapyDataContainers.PSTD;
using Philips.Respironics.TherapyDataContainers.PTD;

namespace Encore.DAL.Interface.PatientTherapyData
{
    /// <summary>
    /// Reads patients' therapy data from storage. Each call returns false, leaving the ref null,
    /// when nothing matches.
    /// </summary>
    public interface IPTDDataAccess
    {
        /// <summary>
        /// Reads the channels of the given sessions among the patient's sessions that overlap the day.
        /// </summary>
        bool GetAllWaveFormChannels(int patientId, DateTime day, List<uint> sessionIds, ref IDictionary<uint, List<Channel>> channelSets);

        /// <summary>
        /// Reads the channels of the given sessions of the interaction.
        /// </summary>
        bool GetAllWaveformChannels(int interactionId, List<uint> sessionIds, ref IDictionary<uint, List<Channel>> channelSets);

        /// <summary>
        /// Reads the PSTD of the patient's sessions that start from start up to, not including, end.
        /// </summary>
        bool GetPSTD(int patientId, DateTime start, DateTime end, ref PatientSummarizedTherapyData pstd);

        /// <summary>
        /// Reads the PSTD of the patient's sessions of the interaction.
        /// </summary>
        bool GetPSTD(int patientId, int interactionId, ref PatientSummarizedTherapyData pstd);
    }
}
