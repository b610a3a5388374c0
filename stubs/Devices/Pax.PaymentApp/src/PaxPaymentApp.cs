// Stand-in for the PAX payment app on the terminal: it answers a pax://payment link (PAYMENT, REFUND,
// REVERSAL) and the pax://service LAST_PAYMENT_RESULT link with the link back to the caller's uri carrying the
// result, and, for a transaction that went through, the result file (JSON) named in the "extendedUri" extra.
// A card payment is approved, except an amount whose hundredths end in 123, which the issuer declines.
using System.Text.Json;
using Android.Content;
using Uri = Android.Net.Uri;

namespace Pax.PaymentApp
{
    public static class PaxPaymentApp
    {
        static Intent last;
        static int stan;

        public static Intent Answer(Intent request)
        {
            Uri link = request.Data;
            if (link.Authority == "service")
            {
                return last ?? Reply(link, null, ("result", "NOT_DEFINED"));
            }

            int amount = int.Parse(link.GetQueryParameter("amount"));
            string type = link.GetQueryParameter("paymentType");
            string trx = link.GetQueryParameter("callerTrxId");
            string result = amount % 1000 == 123 ? "DECLINED" : "APPROVED";
            string file = null;
            if (result == "APPROVED")
            {
                file = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "pax-payment-app")).FullName, Guid.NewGuid() + ".json");
                File.WriteAllText(file, JsonSerializer.Serialize(new
                {
                    amount,
                    callerTrxId = trx,
                    stan = (++stan).ToString("000000"),
                    binOrAbi = "541333",
                    maskedPan = "XXXXXX******9999",
                    hostTimeStamp = DateTime.Now.ToString("yyyyMMddHHmmss"),
                    applicationLabel = "MasterCard",
                    cardholderName = "TEST CARD",
                    cardInputType = "ICC",
                    authorizationCode = "HOSTOK",
                    operation = type,
                    result,
                    receipt = string.Join("\n", "PAX PAYMENT", type, "MASTERCARD ************9999", FormattableString.Invariant($"AMOUNT {amount / 100m:0.00}"), result, "CUSTOMER COPY")
                }));
            }
            return last = Reply(link, file, ("operation", type), ("callerTrxId", trx), ("paymentType", type), ("result", result), ("message", result));
        }

        static Intent Reply(Uri request, string file, params (string Key, string Value)[] values)
        {
            var builder = new Uri.Builder().Scheme(Uri.Parse(request.GetQueryParameter("uri")).Scheme);
            foreach (var (key, value) in values)
            {
                builder.AppendQueryParameter(key, value);
            }
            var reply = new Intent(Intent.ActionView, builder.Build());
            return file == null ? reply : reply.PutExtra("extendedUri", Uri.Parse("file://" + file));
        }
    }
}
