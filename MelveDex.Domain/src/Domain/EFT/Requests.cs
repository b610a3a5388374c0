/*
 * Request shapes sent to a payment plugin: purchase, refund and void share BaseRequest's amount
 * breakdown and transaction id, and a void adds the earlier transaction's ids and card details;
 * AndroidResponse holds a payment app's reply for IPIS.ProcessResponse.
 */
namespace MelveDex.Domain.EFT
{
    public class AmountBreakdown
    {
        public decimal TotalAmount { get; set; }
        public decimal TaxAmount { get; set; }
        /// <summary>
        /// Defaults to XXX, the ISO no-currency code, because the enum's default value 0 names no
        /// member.
        /// </summary>
        public CurrencyCode CurrencyCode { get; set; } = CurrencyCode.XXX;

        public override string ToString()
        {
            return $"{TotalAmount} {CurrencyCode} (tax {TaxAmount})";
        }
    }

    public class Ids
    {
        public string TransactionId { get; set; }
        public string EFTTransactionId { get; set; }
        public string TransactionDateTime { get; set; }
    }

    public class CardDetails
    {
        public string CardNumber { get; set; }
        public string CardIssuer { get; set; }
        public string CardExpiryDate { get; set; }
    }

    public class BaseRequest
    {
        /// <summary>
        /// May be null; TransactionResponse's request constructor puts an empty breakdown in its
        /// place.
        /// </summary>
        public AmountBreakdown AmountBreakdown { get; set; }
        public string TransactionId { get; set; }

        public override string ToString()
        {
            return $"{GetType().Name}: TransactionId={TransactionId}, Amount={AmountBreakdown}";
        }
    }

    public class PurchaseRequest : BaseRequest
    {
    }

    public class RefundRequest : BaseRequest
    {
    }

    /// <summary>
    /// Names the transaction to void by the ids its purchase response gave.
    /// </summary>
    public class VoidRequest : BaseRequest
    {
        public Ids OriginalIds { get; set; } = new Ids();
        public CardDetails CardDetails { get; set; }
    }

    /// <summary>
    /// The payment app's answer as Android gives it to the activity.
    /// </summary>
    public class AndroidResponse
    {
        public object Intent { get; set; }
        public object Context { get; set; }
        /// <summary>
        /// Android's activity result code, kept as an int.
        /// </summary>
        public int ResultCode { get; set; }
    }
}
