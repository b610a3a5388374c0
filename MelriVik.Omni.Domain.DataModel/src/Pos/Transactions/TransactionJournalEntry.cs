using System;

namespace MelriVik.Omni.Domain.DataModel.Pos.Transactions
{
    public class TransactionJournalEntry
    {
        public string TransactionNumber { get; set; }
        public string ReceiptNumber { get; set; }
        public DateTime Date { get; set; }
        public decimal Amount { get; set; }
    }
}
