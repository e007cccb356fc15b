// A small working replacement for a data-container library that is not available, written from this project's calls.
using System.Collections.Generic;

namespace Philips.Respironics.TherapyDataContainers.PTD
{
    /// <summary>
    /// The waveform channels of a device's data, by session id.
    /// </summary>
    public class PatientTherapyDeviceData
    {
        /// <summary>
        /// The channels of each session, in channel order.
        /// </summary>
        public IDictionary<uint, List<Channel>> ChannelSets { get; } = new Dictionary<uint, List<Channel>>();
    }
}
