// Not an Android type: the payment apps installed on the device, the stand-ins in stubs/Devices. The Nets payment
// app answers the SDK's payment, refund and status intents.
using Android.App;
using EU.Nets.Lab.Smartpos.Sdk.Client;
using Nets.PaymentApp;

namespace AndroidHost
{
    public static class PaymentApps
    {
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
        }
    }
}
