// A small working replacement for a data-container library that is not available, written from this project's calls.
namespace Philips.Respironics.TherapyDataContainers.PTD
{
    /// <summary>
    /// One recorded channel of a session.
    /// </summary>
    public abstract class Channel
    {
        protected Channel(ChannelInfo channelInfo)
        {
            ChannelInfo = channelInfo;
        }

        public ChannelInfo ChannelInfo { get; }
    }
}
