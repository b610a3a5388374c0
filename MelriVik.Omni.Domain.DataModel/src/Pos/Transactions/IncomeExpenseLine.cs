/*
 * Holds one account line of a transaction: an amount of money in a currency, booked against an
 * account number and tied to a tender line by its reference string. Void only sets the flag, and
 * the line keeps all its values.
 */
using System;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using MelriVik.Omni.Domain.DataModel.Base.Setup;

namespace MelriVik.Omni.Domain.DataModel.Pos.Transactions
{
    /// <summary>
    /// An income or expense account line of a transaction.
    /// </summary>
    public class IncomeExpenseLine
    {
        public string Id { get; set; }
        public int LineNumber { get; set; }
        public string AccountNumber { get; set; }
        public Money Amount { get; set; }
        public string TenderLineReference { get; set; }
        public bool Voided { get; set; }

        public IncomeExpenseLine(int lineNumber, string accountNumber, decimal amountValue, string tenderLineReference, Currency currency)
        {
            // Each line gets a fresh GUID string as its id, apart from its line number.
            Id = Guid.NewGuid().ToString();
            LineNumber = lineNumber;
            AccountNumber = accountNumber;
            Amount = new Money(amountValue, currency);
            TenderLineReference = tenderLineReference;
        }

        public void Void()
        {
            Voided = true;
        }
    }
}
