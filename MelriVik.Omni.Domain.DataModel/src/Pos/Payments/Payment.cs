/*
 * A tender taken in a transaction: its Money amount and tender type, the store, terminal, staff
 * and transaction it belongs to, and the exchange rate used. Card payments add the EFT and card
 * details, the verification method and receipt texts. No constructor is shown, so
 * AuthorizationStatus starts at Authorized and TransactionType at Payment, the zero members.
 */
using System;
using System.Collections.Generic;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using MelriVik.Omni.Domain.DataModel.Pos.Currencies;
using MelriVik.Omni.Domain.DataModel.Pos.TenderTypes;

namespace MelriVik.Omni.Domain.DataModel.Pos.Payments
{
    public class Payment
    {
        public Money Amount { get; set; }
        public TenderType TenderType { get; set; }
        public DateTime DateTime { get; set; }
        public string StoreId { get; set; }
        public string TerminalId { get; set; }
        public string StaffId { get; set; }
        public string TransactionId { get; set; }
        /// <summary>
        /// The factor here is how many units of the currency make one local unit; for example, a
        /// factor of 1 means the same as local money.
        /// </summary>
        public CurrencyExchRate CurrencyExchRate { get; set; }
        public string AuthenticationCode { get; set; }
        public string CardNumber { get; set; }
        public string CardType { get; set; }
        public string EFTMessage { get; set; }
        public string EFTTransactionId { get; set; }
        public VerificationMethod VerificationMethod { get; set; }
        public AuthorizationStatus AuthorizationStatus { get; set; }
        public PaymentTransactionType TransactionType { get; set; }
        /// <summary>
        /// ReceiptInfo stays null until set, because no constructor creates the list.
        /// </summary>
        public List<ReceiptInfo> ReceiptInfo { get; set; }
    }
}
