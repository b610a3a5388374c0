using System;
using Android.Content;

namespace Presentation.Utils.Utils
{
    /// <summary>
    /// Hands every broadcast it receives to the given callback.
    /// </summary>
    public class Receiver : BroadcastReceiver
    {
        private readonly Action<Intent> onReceive;

        public Receiver(Action<Intent> onReceive)
        {
            this.onReceive = onReceive;
        }

        public override void OnReceive(Context context, Intent intent)
        {
            onReceive(intent);
        }
    }
}
