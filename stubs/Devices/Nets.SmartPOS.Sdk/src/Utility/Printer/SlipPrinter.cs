// Stand-in for the Nets SmartPOS SDK's slips (EU.Nets.Lab.Smartpos.Sdk.Utility.Printer): the customer and
// merchant slip texts of a result, and printing them on the terminal's printer.
using Android.Content;
using EU.Nets.Lab.Smartpos.Sdk.Payload;
using Java.Util;

namespace EU.Nets.Lab.Smartpos.Sdk.Utility.Printer
{
    public interface ISlipPrinter
    {
        string GetCustomerPaymentSlip(bool signature);
        string GetMerchantPaymentSlip(bool signature);
        string GetCustomerRefundSlip(bool signature);
        string GetMerchantRefundSlip(bool signature);

        static ISlipPrinter GetInstance(IResultPayload result, Context context, bool isCopy, Locale locale) => new SlipPrinter(result, isCopy);
    }

    public sealed class SlipPrinter : Java.Lang.Object, ISlipPrinter
    {
        readonly IResultPayload result;
        readonly bool isCopy;

        internal SlipPrinter(IResultPayload result, bool isCopy)
        {
            this.result = result;
            this.isCopy = isCopy;
        }

        public static CompanionObject Companion { get; } = new CompanionObject();

        public string GetCustomerPaymentSlip(bool signature) => Slip("CUSTOMER", signature);

        public string GetMerchantPaymentSlip(bool signature) => Slip("MERCHANT", signature);

        public string GetCustomerRefundSlip(bool signature) => Slip("CUSTOMER", signature);

        public string GetMerchantRefundSlip(bool signature) => Slip("MERCHANT", signature);

        public void PrintCustomerPaymentSlip(bool signature) => Print(GetCustomerPaymentSlip(signature));

        public void PrintMerchantPaymentSlip(bool signature) => Print(GetMerchantPaymentSlip(signature));

        public void PrintCustomerRefundSlip(bool signature) => Print(GetCustomerRefundSlip(signature));

        public void PrintMerchantRefundSlip(bool signature) => Print(GetMerchantRefundSlip(signature));

        public void Free()
        {
        }

        static void Print(string slip) => DefaultPrinter.Write(slip.Split(Environment.NewLine));

        string Slip(string copy, bool signature)
        {
            var (kind, amount, currency, status) = result switch
            {
                PaymentResult p => ("SALE", p.Data.Amount, p.Data.Currency, p.Status.ToString()),
                RefundResult r => ("REFUND", r.Data.Amount, r.Data.Currency, r.Status.ToString()),
                _ => ("", 0L, "", "")
            };
            var lines = new List<string> { "NETS", kind, FormattableString.Invariant($"AMOUNT {currency} {amount / 100m:0.00}"), status.ToUpperInvariant(), copy + " RECEIPT" };
            if (signature)
            {
                lines.Add("SIGNATURE: ____________________");
            }
            if (isCopy)
            {
                lines.Add("COPY");
            }
            return string.Join(Environment.NewLine, lines);
        }

        public sealed class CompanionObject : Java.Lang.Object
        {
            public SlipPrinter GetInstance(IResultPayload result, Context context, bool isCopy, Locale locale) => new SlipPrinter(result, isCopy);
        }
    }
}
