using System.Collections.Generic;
using Android.Content;

namespace Presentation.Utils.Utils
{
    public static class BroadcastUtils
    {
        /// <summary>
        /// Every action a POS screen listens for: scanner wedges, connectivity, logoff,
        /// replication and sale changes.
        /// </summary>
        public static IEnumerable<string> BroadcastActions { get; } = new[]
        {
            "MelriVik.Moto.TC55",
            "melrivik.barcode.honeywell",
            "com.datalogic.decodewedge.decode_action",
            "android.net.conn.CONNECTIVITY_CHANGE",
            "Com.Melrivik.Omni.Pos.NetworkStatusChanged",
            "Com.Melrivik.Omni.Pos.Logoff",
            "Com.Melrivik.Omni.Pos.ReplicationStarted",
            "Com.Melrivik.Omni.Pos.ReplicationStatusUpdated",
            "Com.Melrivik.Omni.Pos.ReplicationEnded",
            "ReplicationError",
            "Com.Melrivik.Omni.Pos.RetailItemAddedToTransaction",
            Consts.TRANSACTION_UPDATED
        };

        /// <summary>
        /// No category is required, so intents without one are received.
        /// </summary>
        public static IEnumerable<string> BroadcastCategories { get; } = new string[0];

        public static void SendBroadcast(Context context, string action)
        {
            context.SendBroadcast(new Intent(action));
        }

        /// <summary>
        /// The message travels as the "MessageExtra" extra.
        /// </summary>
        public static void SendBroadcast(Context context, string action, string message)
        {
            var intent = new Intent(action);
            intent.PutExtra("MessageExtra", message);
            context.SendBroadcast(intent);
        }
    }
}
