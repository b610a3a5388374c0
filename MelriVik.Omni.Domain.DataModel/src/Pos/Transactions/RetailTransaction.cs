/*
 * Holds a sale's lines, customer, loyalty contact, discounts and totals in one object whose
 * mutating methods end by recalculating. Most changes go through Changed, which marks the
 * transaction dirty and calls Calculate. Calculate prices the active (unvoided) lines with
 * PriceLine, then either the transaction calculator or the local CalculateLineAmounts fills in the
 * line and transaction totals. Finally it sums the unvoided income/expense lines and all tender
 * lines into the balance. Every Money built here takes the terminal's store currency, so values
 * made while Terminal or its Store is null carry a null currency. Sale lines are found by
 * LineNumber, not by list position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using MelriVik.Omni.Domain.DataModel.Loyalty.Members;
using MelriVik.Omni.Domain.DataModel.Pos.Items;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions.Calculators.Price;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions.Calculators.Tax;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions.Discounts;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions.Exceptions;

namespace MelriVik.Omni.Domain.DataModel.Pos.Transactions
{
    /// <summary>
    /// The sale. Every change to it works the totals out again through its calculators: the
    /// price calculator prices a line's item, the tax calculator gives its tax percentage, and the
    /// transaction calculator prices the lines and sums the discounts, net, tax and gross.
    /// </summary>
    public class RetailTransaction : PayableTransaction
    {
        public string Id { get; set; }
        public string TransactionNumber { get; set; }
        public string ReceiptNumber { get; set; }
        public Customer Customer { get; set; }
        public MemberContact LoyaltyContact { get; set; }
        public List<SaleLine> SaleLines { get; set; }
        public List<IncomeExpenseLine> IncomeExpenseLines { get; set; }
        public DateTime? BeginDateTime { get; set; }
        public DateTime? EndDateTime { get; set; }
        public bool Voided { get; set; }
        public bool Posted { get; set; }
        public bool OfflinePosted { get; set; }
        public string RefundedReceiptNo { get; set; }
        public string RefundedFromStoreNo { get; set; }
        public string RefundedFromTerminalNo { get; set; }
        public string RefundedFromTransNo { get; set; }
        public bool CouldHaveLostPaymentData { get; set; }
        /// <summary>
        /// When set, the next line added is a return line.
        /// </summary>
        public bool ReturnNextSaleLine { get; set; }
        /// <summary>
        /// Set to true by Changed, which runs on most mutations here; nothing in this class sets it
        /// back to false.
        /// </summary>
        public bool IsDirty { get; set; }
        public Discount ManualDiscount { get; set; }
        public Money NetAmount { get; set; }
        public Money GrossAmount { get; set; }
        public Money IncomeExpenseAmount { get; set; }
        public Money HeadDiscount { get; set; }
        public Money TotalDiscount { get; set; }
        public Money TaxAmount { get; set; }
        public int NumberOfItems { get; set; }
        public int NumberOfSaleLines { get; set; }
        /// <summary>
        /// The calculators are excluded from data-contract serialization, so a transaction read
        /// back from serialized data has no calculators until they are assigned again.
        /// </summary>
        [IgnoreDataMember]
        public PriceCalculator PriceCalculator { get; set; }
        [IgnoreDataMember]
        public TaxCalculator TaxCalculator { get; set; }
        [IgnoreDataMember]
        public TransactionCalculator TransactionCalculator { get; set; }

        /// <summary>
        /// Every Money starts at zero with a null currency; the first Calculate rebuilds the totals
        /// with the store currency. BeginDateTime is local time, not UTC.
        /// </summary>
        public RetailTransaction()
        {
            Id = Guid.NewGuid().ToString();
            BeginDateTime = DateTime.Now;
            SaleLines = new List<SaleLine>();
            IncomeExpenseLines = new List<IncomeExpenseLine>();
            ManualDiscount = new Discount();
            NetAmount = new Money(decimal.Zero, (Currency)null);
            GrossAmount = new Money(decimal.Zero, (Currency)null);
            IncomeExpenseAmount = new Money(decimal.Zero, (Currency)null);
            HeadDiscount = new Money(decimal.Zero, (Currency)null);
            TotalDiscount = new Money(decimal.Zero, (Currency)null);
            TaxAmount = new Money(decimal.Zero, (Currency)null);
        }

        /// <summary>
        /// Terminal is assigned before ManualDiscount is rebuilt, because Currency reads it;
        /// TransactionCalculator stays null here, so Calculate falls back to CalculateLineAmounts.
        /// </summary>
        public RetailTransaction(Terminal terminal, PriceCalculator priceCalculator, TaxCalculator taxCalculator) : this()
        {
            Terminal = terminal;
            PriceCalculator = priceCalculator;
            TaxCalculator = taxCalculator;
            ManualDiscount = new Discount(Currency, decimal.Zero, decimal.Zero, DiscountEntryType.Manual);
        }

        /// <summary>
        /// Rebuilds a transaction from stored totals without recalculating. Id and BeginDateTime
        /// still come from this(), so they are new values, and the terminal and calculators stay
        /// unset.
        /// </summary>
        public RetailTransaction(Discount manualDiscount, Customer customer, Money netAmount, Money grossAmount, Money incomeExpenseAmount,
            Money balanceAmount, Money headDiscount, Money totalDiscount, Money paymentAmount, Money taxAmount, int numberOfItems,
            int numberOfSaleLines) : this()
        {
            ManualDiscount = manualDiscount;
            Customer = customer;
            NetAmount = netAmount;
            GrossAmount = grossAmount;
            IncomeExpenseAmount = incomeExpenseAmount;
            BalanceAmount = balanceAmount;
            HeadDiscount = headDiscount;
            TotalDiscount = totalDiscount;
            PaymentAmount = paymentAmount;
            TaxAmount = taxAmount;
            NumberOfItems = numberOfItems;
            NumberOfSaleLines = numberOfSaleLines;
        }

        /// <summary>
        /// Null when Terminal or its Store is null; every Money and Discount created in this class
        /// carries this value.
        /// </summary>
        private Currency Currency
        {
            get { return Terminal?.Store?.Currency; }
        }

        /// <summary>
        /// A deferred query, evaluated on each use. Voided lines stay in SaleLines with their
        /// numbers but drop out of pricing, sums and emptiness checks.
        /// </summary>
        private IEnumerable<SaleLine> ActiveLines
        {
            get { return SaleLines.Where(x => !x.Voided); }
        }

        #region lines

        /// <summary>
        /// Adds the item as a new line, or adds the quantity to an open line of the same item,
        /// variant and unit. A line returned from an earlier sale (originalSaleLine) becomes a
        /// return line at the price and manual discount it was sold with.
        /// </summary>
        public SaleLine AddSaleLine(RetailItem item, decimal quantity, int originalTransactionLineNo = 0, bool isFromRecommendation = false,
            SaleLine originalSaleLine = null)
        {
            // A return line is never merged into an existing line; it always gets a line of its
            // own.
            var isReturnLine = ReturnNextSaleLine || originalSaleLine != null;
            // Only a plain sale line of the same item, variant and unit absorbs the quantity;
            // variant or unit ids that are both null count as equal. Price-overridden, return and
            // original-transaction-linked lines keep their own prices. For example, scanning the
            // same item twice at quantity 1 gives one line at quantity 2.
            var line = isReturnLine ? null : ActiveLines.FirstOrDefault(x => !x.IsReturnLine && !x.PriceOverridden && x.OriginalTransactionLineNo == 0 &&
                x.Item.Id == item.Id && x.Item.SelectedVariant?.Id == item.SelectedVariant?.Id && x.Item.UnitOfMeasure?.Id == item.UnitOfMeasure?.Id);
            if (line != null)
            {
                line.Quantity += quantity;
                line.Dirty = true;
            }
            else
            {
                line = new SaleLine
                {
                    LineNumber = SaleLines.Count == 0 ? 1 : SaleLines.Max(x => x.LineNumber) + 1,
                    Item = item,
                    Quantity = quantity,
                    IsReturnLine = isReturnLine,
                    OriginalTransactionLineNo = originalTransactionLineNo,
                    PriceCalculator = PriceCalculator,
                    ManualDiscount = new Discount(Currency, decimal.Zero, decimal.Zero, DiscountEntryType.Manual),
                    LineDiscount = new Discount(Currency, decimal.Zero, decimal.Zero, DiscountEntryType.Line),
                    Dirty = true
                };
                // A line returned from an earlier sale records the sold quantity as
                // ReturnQuantity. It is marked price-overridden so that PriceLine keeps the
                // original price with tax and only derives the net unit price from it.
                if (originalSaleLine != null)
                {
                    line.ReturnQuantity = originalSaleLine.Quantity;
                    line.PriceOverridden = true;
                    line.UnitPriceWithTax = new Money(originalSaleLine.UnitPriceWithTax.Value, Currency);
                    line.ManualDiscount = new Discount(Currency, originalSaleLine.ManualDiscount.Amount.Value, originalSaleLine.ManualDiscount.Percentage,
                        originalSaleLine.ManualDiscount.EntryType);
                }
                PriceLine(line);
                SaleLines.Add(line);
                // The return flag applies to a single added line and is cleared once that line
                // exists.
                ReturnNextSaleLine = false;
            }

            // Recalculates every line, so the merged or new line is priced again together with the
            // rest.
            Changed();
            return line;
        }

        public void AddIncomeExpenseLine(string accountNumber, decimal amount, string tenderLineReference)
        {
            // Income/expense lines are numbered in their own sequence, starting at 1, separately
            // from sale lines.
            var lineNumber = IncomeExpenseLines.Count == 0 ? 1 : IncomeExpenseLines.Max(x => x.LineNumber) + 1;
            IncomeExpenseLines.Add(new IncomeExpenseLine(lineNumber, accountNumber, amount, tenderLineReference, Currency));
            Changed();
        }

        /// <summary>
        /// Searches all sale lines, voided ones included; an unknown number throws
        /// ArgumentException.
        /// </summary>
        private SaleLine GetLine(int lineNumber)
        {
            var line = SaleLines.FirstOrDefault(x => x.LineNumber == lineNumber);
            if (line == null)
            {
                throw new ArgumentException("No sale line " + lineNumber + ".", nameof(lineNumber));
            }
            return line;
        }

        public void VoidLine(int lineNumber)
        {
            GetLine(lineNumber).Void();
            Changed();
        }

        /// <summary>
        /// One less; the quantity does not go below zero (a zero line is voided when posted).
        /// </summary>
        public void DecrementQty(int lineNumber)
        {
            var line = GetLine(lineNumber);
            // The result is clamped at zero, for example 0.5 minus 1 gives 0, and the line stays
            // in the transaction.
            line.Quantity = Math.Max(decimal.Zero, line.Quantity - 1);
            line.Dirty = true;
            Changed();
        }

        /// <summary>
        /// One more; with a return quantity, not beyond it.
        /// </summary>
        public void IncrementQty(int lineNumber, decimal returnQuantity)
        {
            var line = GetLine(lineNumber);
            // A returnQuantity of 0 or less means no cap. With a cap of 3 and a quantity already
            // at 3, the method returns without changing the line or recalculating.
            if (returnQuantity > 0 && line.Quantity + 1 > returnQuantity)
            {
                return;
            }
            line.Quantity++;
            line.Dirty = true;
            Changed();
        }

        public void SetQty(int lineNumber, decimal quantity)
        {
            var line = GetLine(lineNumber);
            line.Quantity = quantity;
            line.Dirty = true;
            Changed();
        }

        /// <summary>
        /// The price is the unit price with tax.
        /// </summary>
        public void PriceOverride(int lineNumber, decimal price)
        {
            var line = GetLine(lineNumber);
            line.PriceOverridden = true;
            // The given price includes tax; PriceLine keeps it because the line is now overridden
            // and derives UnitPrice by removing the line's tax percentage.
            line.UnitPriceWithTax = new Money(price, Currency);
            PriceLine(line);
            line.Dirty = true;
            Changed();
        }

        public void SetManualDiscountPercentage(int lineNumber, decimal percentage)
        {
            var line = GetLine(lineNumber);
            // The line is looked up first, so an unknown line number throws before the percentage
            // is checked.
            if (percentage > 100)
            {
                throw new LineDiscountPercentageTooHighException();
            }
            // A percentage discount stores an amount of 0; CalculateLineAmounts uses the
            // percentage whenever it is greater than 0.
            line.ManualDiscount = new Discount(Currency, decimal.Zero, percentage, DiscountEntryType.Percentage);
            Changed();
        }

        /// <summary>
        /// The amount may not be more than the line's amount before discounts.
        /// </summary>
        public void SetManualDiscountAmount(int lineNumber, decimal amount)
        {
            var line = GetLine(lineNumber);
            // The limit is quantity times unit price with tax, before any discount; with quantity
            // 2 at 10 the largest accepted amount is 20.
            if (amount > line.Quantity * line.UnitPriceWithTax.Value)
            {
                throw new LineDiscountHigherThanSaleLineAmountException();
            }
            line.ManualDiscount = new Discount(Currency, amount, decimal.Zero, DiscountEntryType.Manual);
            Changed();
        }

        /// <summary>
        /// A discount on the whole transaction, shared out over its lines.
        /// </summary>
        public void SetManualDiscountPercentage(decimal percentage)
        {
            if (percentage > 100)
            {
                throw new TotalDiscountPercentageTooHighException();
            }
            // GrossAmount is the value from the last calculation, so a transaction whose gross
            // currently totals 0 cannot take a percentage discount.
            if (GrossAmount.Value == 0)
            {
                throw new TotalDiscountZeroGrossAmountException();
            }
            ManualDiscount = new Discount(Currency, decimal.Zero, percentage, DiscountEntryType.Percentage);
            Changed();
        }

        /// <summary>
        /// The amount may not be more than the balance the transaction has without a total
        /// discount; a refused amount leaves the discount as it was.
        /// </summary>
        public void SetManualDiscountAmount(decimal amount)
        {
            var previous = ManualDiscount;
            // Clears the total discount and recalculates to get the balance without it, which is
            // the limit the amount is compared against.
            ManualDiscount = new Discount(Currency, decimal.Zero, decimal.Zero, DiscountEntryType.Manual);
            Calculate();
            if (amount > BalanceAmount.Value)
            {
                // With a balance of 50, an amount of 60 restores the previous discount and
                // recalculates before throwing, so the totals match the discount that remains.
                ManualDiscount = previous;
                Calculate();
                throw new TotalDiscountHighterThanTransactionBalanceException();
            }
            ManualDiscount = new Discount(Currency, amount, decimal.Zero, DiscountEntryType.Manual);
            Changed();
        }

        #endregion

        #region customer and loyalty contact

        /// <summary>
        /// With calculate false, the customer is set without recalculating and without setting
        /// IsDirty.
        /// </summary>
        public void AddCustomer(Customer customer, bool calculate = true)
        {
            Customer = customer;
            if (calculate)
            {
                Changed();
            }
        }

        public void ClearCustomer()
        {
            AddCustomer(null);
        }

        public void AddLoyaltyContact(MemberContact contact, bool calculate = true)
        {
            LoyaltyContact = contact;
            if (calculate)
            {
                Changed();
            }
        }

        public void RemoveLoyaltyContact()
        {
            AddLoyaltyContact(null);
        }

        #endregion

        #region state

        /// <summary>
        /// A transaction that has tender lines cannot be voided.
        /// </summary>
        public void VoidTransaction()
        {
            // Any tender line, whatever its amount, prevents voiding.
            if (TenderLines.Count > 0)
            {
                throw new VoidingDueToTenderlinesExceptions();
            }
            Voided = true;
            Changed();
        }

        /// <summary>
        /// Concluded when voided, or when it holds lines and nothing is left to pay.
        /// </summary>
        public TransactionStatus GetStatus(bool refundMode)
        {
            // A non-empty transaction with a negative balance, where change is still due, stays
            // Open. An empty, unvoided transaction is Open even at a zero balance.
            if (Voided || (!IsEmpty() && BalanceAmount.Value == 0))
            {
                return TransactionStatus.Concluded;
            }
            return TransactionStatus.Open;
        }

        public bool IsEmpty()
        {
            // Voided sale lines and voided income/expense lines do not count toward the
            // transaction being non-empty.
            return !ActiveLines.Any() && !IncomeExpenseLines.Any(x => !x.Voided);
        }

        public bool CanTransactionBeSuspendedRemotely()
        {
            // Throws instead of returning false when every sale line is voided or there are none.
            if (!ActiveLines.Any())
            {
                throw new SuspendWithNoSaleLinesException();
            }
            return true;
        }

        #endregion

        #region calculation

        /// <summary>
        /// IsDirty is set before Calculate, so the flag is already true while the transaction
        /// calculator runs.
        /// </summary>
        private void Changed()
        {
            IsDirty = true;
            Calculate();
        }

        /// <summary>
        /// Sets the line's unit prices from its item: the item's price (set by the price
        /// calculator) is the price with tax, unless the line's price is overridden, and the tax
        /// calculator gives the tax to take off for the net unit price.
        /// </summary>
        private void PriceLine(SaleLine line)
        {
            if (!line.PriceOverridden)
            {
                // The price calculator works on the item; the line then takes its price from
                // line.Item.Price.
                PriceCalculator?.CalculateItemPrice(line.Item, this);
                // When the item has no price, the line keeps the UnitPriceWithTax it already had.
                if (line.Item.Price != null)
                {
                    line.UnitPriceWithTax = new Money(line.Item.Price.Value, Currency);
                }
            }
            var taxPercentage = TaxCalculator?.GetItemTaxPercentage(line.Item, this) ?? decimal.Zero;
            // Removes tax from the price with tax; for example, 12.50 at 25% gives 12.50 / 1.25 =
            // 10.00. Without a tax calculator the percentage is 0, and the net unit price equals
            // the price with tax.
            line.UnitPrice = new Money(line.UnitPriceWithTax.Value / (1 + taxPercentage / 100), Currency);
        }

        /// <summary>
        /// With calculateLines, the lines are priced and the transaction calculator works out the
        /// line amounts, discounts and totals (without one, the lines are taken at their unit
        /// prices and manual line discount). The income and expense lines, payments and balance are
        /// always summed again: balance = gross + income/expense - payments.
        /// </summary>
        public override void Calculate(bool calculateLines = true)
        {
            // NumberOfSaleLines counts voided lines. NumberOfItems truncates a fractional sum
            // toward zero, so quantities of 1.5 and 1 give 2, and return lines add their
            // quantities as positive numbers.
            NumberOfSaleLines = SaleLines.Count;
            NumberOfItems = (int)ActiveLines.Sum(x => x.Quantity);
            // AddTenderLine passes false, so adding a payment keeps the line totals and only
            // refreshes the payments and balance below.
            if (calculateLines)
            {
                foreach (var line in ActiveLines)
                {
                    PriceLine(line);
                }

                if (TransactionCalculator != null)
                {
                    TransactionCalculator.TransactionCalc(this);
                }
                else
                {
                    CalculateLineAmounts();
                }
            }

            // These sums run on every call, whether or not lines were recalculated.
            IncomeExpenseAmount = new Money(IncomeExpenseLines.Where(x => !x.Voided).Sum(x => x.Amount.Value), Currency);
            // Each payment is converted to the store currency through LocalAmount before summing.
            PaymentAmount = new Money(TenderLines.Sum(x => LocalAmount(x.Payment)), Currency);
            // For example, a gross of 100 with no income/expense and 120 paid gives a balance of
            // -20, which is change due.
            BalanceAmount = new Money(GrossAmount.Value + IncomeExpenseAmount.Value - PaymentAmount.Value, Currency);
        }

        private void CalculateLineAmounts()
        {
            foreach (var line in ActiveLines)
            {
                // Worked example: quantity 2, price with tax 12.50, net unit 10.00, 10% manual
                // discount. Gross is 25, discount 2.50, share 0.9, line gross 22.50, net 2 × 10 ×
                // 0.9 = 18, tax 4.50.
                var gross = line.Quantity * line.UnitPriceWithTax.Value;
                // When the manual discount has a percentage above 0, the percentage is used and
                // its amount is ignored.
                var discount = line.ManualDiscount.Percentage > 0 ? gross * line.ManualDiscount.Percentage / 100 : line.ManualDiscount.Amount.Value;
                // A gross of 0 gives a share of 0 instead of dividing by zero, so the line's net
                // and tax are 0.
                var share = gross == 0 ? decimal.Zero : (gross - discount) / gross;
                line.GrossAmount = new Money(gross - discount, Currency);
                line.NetAmount = new Money(line.Quantity * line.UnitPrice.Value * share, Currency);
                line.TaxAmount = new Money(line.GrossAmount.Value - line.NetAmount.Value, Currency);
                line.LineDiscount = new Discount(Currency, discount, line.ManualDiscount.Percentage, DiscountEntryType.Line);
            }

            // Return lines keep positive amounts on the line and are subtracted in the transaction
            // totals.
            var sign = new Func<SaleLine, decimal>(x => x.IsReturnLine ? -1 : 1);
            NetAmount = new Money(ActiveLines.Sum(x => sign(x) * x.NetAmount.Value), Currency);
            GrossAmount = new Money(ActiveLines.Sum(x => sign(x) * x.GrossAmount.Value), Currency);
            TaxAmount = new Money(ActiveLines.Sum(x => sign(x) * x.TaxAmount.Value), Currency);
            // TotalDiscount here is the signed sum of the line discounts.
            TotalDiscount = new Money(ActiveLines.Sum(x => sign(x) * x.LineDiscount.Amount.Value), Currency);
        }

        #endregion
    }
}
