// A small working replacement for a data-container library that is not available, written from this project's calls.
using System.Collections.Generic;

namespace Philips.Respironics.ActiveReports.DataContainers
{
    /// <summary>
    /// A patient's prescription: the device settings of an interaction.
    /// </summary>
    public class DeviceRxInteraction
    {
        public DeviceRxInteraction(int patientId, int interactionId, IDictionary<string, string> settings)
        {
            PatientId = patientId;
            InteractionId = interactionId;
            Settings = settings;
        }

        public int PatientId { get; }

        public int InteractionId { get; }

        public IDictionary<string, string> Settings { get; }
    }
}
