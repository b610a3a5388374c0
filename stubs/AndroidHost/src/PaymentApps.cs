// Not an Android type: the payment apps installed on the device, the stand-ins in stubs/Devices. The Nets payment
// app answers the SDK's payment, refund and status intents; the PAX payment app opens pax:// links. The Dalmero
// terminal on the shop's network connects to the port the app listens on for it.
using Android.App;
using Android.Content;
using Dalmero.Terminal;
using EU.Nets.Lab.Smartpos.Sdk.Client;
using Nets.PaymentApp;
using Pax.PaymentApp;

namespace AndroidHost
{
    public static class PaymentApps
    {
        public static DalmeroTerminal Dalmero { get; private set; }

        public static void Install()
        {
            foreach (var action in new[] { LegacyClient.PaymentAction, LegacyClient.RefundAction, LegacyClient.StatusAction })
            {
                Device.ExternalApps[action] = intent =>
                {
                    var data = NetsPaymentApp.Answer(intent, out Result code);
                    return (code, data);
                };
            }
            // No other app on the device opens a link.
            Device.ExternalApps[Intent.ActionView] = intent => intent.Data?.Scheme == "pax" ? (Result.Ok, PaxPaymentApp.Answer(intent)) : (Result.Canceled, null);
            Dalmero ??= new DalmeroTerminal().Connect(DalmeroTerminal.DefaultPort);
        }
    }
}
