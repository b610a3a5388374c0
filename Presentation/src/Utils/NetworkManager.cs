using Android.Content;
using Presentation.Utils.Utils;

namespace Presentation.Utils
{
    /// <summary>
    /// The app counts as online when the device has a network and the server answers. A change
    /// of either is broadcast as NetworkStatusChanged when it changes the overall state.
    /// </summary>
    public class NetworkManager
    {
        private readonly Context context;
        private bool networkConnected = true;
        private bool serverConnected = true;

        public NetworkManager(Context context)
        {
            this.context = context;
        }

        public bool IsConnected => networkConnected && serverConnected;

        public void SetConnectionStatus(bool isConnected, NetworkChangeSource source)
        {
            bool wasConnected = IsConnected;
            if (source == NetworkChangeSource.NetworkConnection)
            {
                networkConnected = isConnected;
            }
            else
            {
                serverConnected = isConnected;
            }

            if (wasConnected != IsConnected)
            {
                BroadcastUtils.SendBroadcast(context, "Com.Melrivik.Omni.Pos.NetworkStatusChanged");
            }
        }
    }
}
