// Stand-in for the Nets SmartPOS payment app on the terminal: it answers the intents the SDK's LegacyClient
// builds (payment, refund, status of the last one) with the result intent and activity result the app hands
// back. A card payment is approved, except an amount whose minor units end in 123, which the issuer declines.
using Android.App;
using Android.Content;
using EU.Nets.Lab.Smartpos.Sdk.Client;
using EU.Nets.Lab.Smartpos.Sdk.Payload;

namespace Nets.PaymentApp
{
    public static class NetsPaymentApp
    {
        static Android.OS.IParcelable last;

        public static Intent Answer(Intent request, out Result resultCode)
        {
            resultCode = Result.Ok;
            var reply = new Intent();
            switch (request.Action)
            {
                case LegacyClient.PaymentAction:
                    var payment = (PaymentData)request.Extras.GetParcelable(LegacyClient.RequestExtra);
                    bool declined = payment.Amount % 1000 == 123;
                    last = new PaymentResult(payment, declined ? PaymentStatus.Declined : PaymentStatus.Authorised, TargetMethod.Card, Aux("sale", declined));
                    return reply.PutExtra(LegacyClient.PaymentResultExtra, last);
                case LegacyClient.RefundAction:
                    var refund = (RefundData)request.Extras.GetParcelable(LegacyClient.RequestExtra);
                    declined = refund.Amount % 1000 == 123;
                    last = new RefundResult(refund, declined ? RefundStatus.Declined : RefundStatus.Refunded, TargetMethod.Card, Aux("refund", declined));
                    return reply.PutExtra(LegacyClient.RefundResultExtra, last);
                default:
                    return last == null ? reply : reply.PutExtra(LegacyClient.StatusResultExtra, last);
            }
        }

        static IDictionary<string, AuxValue> Aux(string type, bool declined)
        {
            return new Dictionary<string, AuxValue>
            {
                ["statusDescription"] = new AuxString(declined ? "Declined by issuer" : "Approved"),
                ["receipt"] = new AuxMap(new Dictionary<string, AuxValue>
                {
                    ["PAN"] = new AuxString("************0002"),
                    ["expiry"] = new AuxString("12/29"),
                    ["applicationLabel"] = new AuxString("VISA")
                }),
                ["raw"] = new AuxMap(new Dictionary<string, AuxValue>
                {
                    ["type"] = new AuxString(type),
                    ["is_contactless"] = new AuxBoolean(true)
                })
            };
        }
    }
}
