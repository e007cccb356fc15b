// A small working replacement for a data-container library that is not available, written from this project's calls.
namespace Philips.Respironics.TherapyDataContainers.PTD
{
    /// <summary>
    /// What a channel records at: the time between two samples.
    /// </summary>
    public class ChannelInfo
    {
        public ChannelInfo(uint periodInMilliseconds)
        {
            PeriodInMilliseconds = periodInMilliseconds;
        }

        public uint PeriodInMilliseconds { get; }
    }
}
