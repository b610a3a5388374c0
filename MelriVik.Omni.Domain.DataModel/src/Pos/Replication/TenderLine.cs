/*
 * A tender line flattened from a Payment for the back office. It holds a decimal Amount with a
 * CurrencyCode in place of Money, and a tender type id in place of a TenderType. It keeps the EFT
 * fields, the verification method and the receipt texts.
 */
using System.Collections.Generic;
using MelriVik.Omni.Domain.DataModel.Pos.Payments;

namespace MelriVik.Omni.Domain.DataModel.Pos.Replication
{
    /// <summary>
    /// A tender line as the back office's tender printing takes it.
    /// </summary>
    public class TenderLine
    {
        public string TransactionId { get; set; }
        public string StoreId { get; set; }
        public string TerminalId { get; set; }
        public string StaffId { get; set; }
        public string TenderTypeId { get; set; }
        public decimal Amount { get; set; }
        public string CurrencyCode { get; set; }
        public List<ReceiptInfo> ReceiptInfo { get; set; }
        public string EFTMessage { get; set; }
        public string EFTAuthCode { get; set; }
        /// <summary>
        /// Values 0 to 2 match AuthorizationStatus, but 3 means ManuallyAuthorized there and Failed
        /// here, and 4 has no member here.
        /// </summary>
        public EFTAuthorizationStatus EFTAuthStatus { get; set; }
        public string EFTCardName { get; set; }
        public string EFTCardNumber { get; set; }
        public string EFTCardType { get; set; }
        public string EFTTransactionId { get; set; }
        public VerificationMethod EFTVerificationMethod { get; set; }
    }
}
