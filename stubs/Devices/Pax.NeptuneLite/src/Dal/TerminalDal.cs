// Stand-in for the PAX terminal's DAL (Com.Pax.Dal): its communication channels, terminal info, the
// built-in printer and the rear scanner.
using Com.Pax.Dal.Entity;

namespace Com.Pax.Dal
{
    internal sealed class TerminalDal : Java.Lang.Object, IDAL, IDalCommManager, ISys
    {
        readonly Dictionary<EChannelType, Channel> channels = new Dictionary<EChannelType, Channel>();

        public IDalCommManager CommManager => this;

        public ISys Sys => this;

        public string DeviceInfo => "PAX terminal (stand-in)";

        public IPrinter Printer => TerminalPrinter.Instance;

        public IScanner GetScanner(EScannerType type) => TerminalScanner.Rear;

        /// <summary>
        /// The serial number is a fixed value here, where the real DAL reports the terminal's own.
        /// </summary>
        public IDictionary<ETermInfoKey, string> TermInfo { get; } = new Dictionary<ETermInfoKey, string> { [ETermInfoKey.Sn] = "0000000000" };

        public void EnableChannelExclusive(EChannelType channelType, int timeout) => GetChannel(channelType).Enable();

        public bool EnableMultiPath() => true;

        public IChannel GetChannel(EChannelType channelType)
        {
            if (!channels.TryGetValue(channelType, out Channel channel))
            {
                channels[channelType] = channel = new Channel();
            }
            return channel;
        }

        sealed class Channel : Java.Lang.Object, IChannel
        {
            public bool IsEnabled { get; private set; }

            public void Enable() => IsEnabled = true;
        }
    }
}
