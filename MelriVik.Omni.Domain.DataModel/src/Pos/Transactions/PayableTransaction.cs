using System;
using System.Collections.Generic;
using System.Linq;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using MelriVik.Omni.Domain.DataModel.Pos.Payments;
using MelriVik.Omni.Domain.DataModel.Pos.Payments.Exception;
using MelriVik.Omni.Domain.DataModel.Pos.TenderTypes;

namespace MelriVik.Omni.Domain.DataModel.Pos.Transactions
{
    /// <summary>
    /// A transaction that is paid with tender lines. The balance is what is still owed; a negative
    /// balance is change due to the customer.
    /// </summary>
    public abstract class PayableTransaction
    {
        public Terminal Terminal { get; set; }
        public List<PaymentLine> TenderLines { get; set; }
        public Money PaymentAmount { get; set; }
        public Money BalanceAmount { get; set; }

        protected PayableTransaction()
        {
            TenderLines = new List<PaymentLine>();
            PaymentAmount = new Money(decimal.Zero, (Currency)null);
            BalanceAmount = new Money(decimal.Zero, (Currency)null);
        }

        /// <summary>
        /// Works the totals out again; with calculateLines the sale lines are priced first.
        /// </summary>
        public abstract void Calculate(bool calculateLines = true);

        /// <summary>
        /// The payment's value in the store currency: a payment in another currency (or in points)
        /// is divided by its exchange rate's factor.
        /// </summary>
        protected static decimal LocalAmount(Payment payment)
        {
            var factor = payment.CurrencyExchRate?.CurrencyFactor ?? 0;
            return factor != 0 ? payment.Amount.Value / factor : payment.Amount.Value;
        }

        /// <summary>
        /// Throws when the tender type does not allow paying this amount of the balance: more than
        /// the balance without over-tendering (or beyond its limit), or less without under-tendering.
        /// </summary>
        public void CheckIfPaymentCanBeAdded(Payment payment)
        {
            if (payment.TenderType == null)
            {
                throw new ArgumentException("The payment has no tender type.");
            }

            var amount = LocalAmount(payment);
            var balance = BalanceAmount.Value;
            if (amount > balance && balance >= 0)
            {
                if (!payment.TenderType.AllowOverTender)
                {
                    throw new OvertenderingNotAllowedException();
                }
                if (payment.TenderType.MaximumOverTenderAmount > 0 && amount - balance > payment.TenderType.MaximumOverTenderAmount)
                {
                    throw new OvertenderingExceedsAllowedLimitException();
                }
            }
            else if (amount < balance && !payment.TenderType.AllowUnderTender)
            {
                throw new UndertenderingNotAllowedException();
            }
        }

        public void AddTenderLine(Payment payment)
        {
            CheckIfPaymentCanBeAdded(payment);
            var lineNumber = TenderLines.Count == 0 ? 1 : TenderLines.Max(x => x.LineNumber) + 1;
            TenderLines.Add(new PaymentLine(lineNumber, payment));
            Calculate(false);
        }

        /// <summary>
        /// The payment's amount is in its own currency and counts at its exchange rate.
        /// </summary>
        public void AddCurrencyTenderLine(Payment payment)
        {
            AddTenderLine(payment);
        }

        /// <summary>
        /// The payment's amount is in points and counts at the points' exchange rate.
        /// </summary>
        public void AddPointTenderLine(Payment payment)
        {
            AddTenderLine(payment);
        }

        /// <summary>
        /// The change due as a negative payment in the store currency, with the tender type of the
        /// last cash (currency) tender line, or of the last tender line. Null when no change is due.
        /// </summary>
        public Payment GetChangeBackPayment()
        {
            if (BalanceAmount.Value >= 0 || TenderLines.Count == 0)
            {
                return null;
            }

            var tenderLine = TenderLines.LastOrDefault(x => x.Payment.TenderType?.Function == TenderTypeFunction.Type_Currency) ?? TenderLines.Last();
            return new Payment
            {
                Amount = new Money(BalanceAmount.Value, Terminal.Store.Currency),
                TenderType = tenderLine.Payment.TenderType,
                DateTime = DateTime.UtcNow,
                StoreId = Terminal.Store.Id,
                TerminalId = Terminal.Id,
                StaffId = Terminal.Staff?.Id
            };
        }
    }
}
