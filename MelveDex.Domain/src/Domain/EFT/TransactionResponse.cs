/*
 * Result of a payment call from a terminal or a payment app: status, amounts, ids, card and
 * verification details and the receipts; ReceiptService reads VerificationMethod and
 * AuthorizationStatus to decide which receipts must be printed.
 */
namespace MelveDex.Domain.EFT
{
    public class TransactionResponse
    {
        /// <summary>
        /// The nested objects start non-null so a plugin can set their fields directly; the two
        /// receipts start null.
        /// </summary>
        public AmountBreakdown AmountBreakdown { get; set; } = new AmountBreakdown();
        public Ids Ids { get; set; } = new Ids();
        public CardDetails CardDetails { get; set; } = new CardDetails();
        public AuthorizationStatus AuthorizationStatus { get; set; }
        public ResultCode ResultCode { get; set; }
        public TransactionType TransactionType { get; set; }
        public string EftMessage { get; set; }
        public TenderType TenderType { get; set; }
        public EFTVerificationMethod VerificationMethod { get; set; }
        public Receipt CustomerReceipt { get; set; }
        public Receipt MerchantReceipt { get; set; }

        public TransactionResponse()
        {
        }

        /// <summary>
        /// Starts from the request's amounts and id.
        /// </summary>
        public TransactionResponse(BaseRequest request)
        {
            // The breakdown object is shared with the request, not copied, so a change through
            // either one shows in the other.
            AmountBreakdown = request.AmountBreakdown ?? new AmountBreakdown();
            Ids.TransactionId = request.TransactionId;
        }

        public override string ToString()
        {
            return $"{TransactionType} {AuthorizationStatus} ({ResultCode}): Amount={AmountBreakdown}, TransactionId={Ids.TransactionId}, EFTTransactionId={Ids.EFTTransactionId}, Message={EftMessage}";
        }
    }

    public class ReportResponse
    {
        public Receipt Receipt { get; set; }
    }
}
