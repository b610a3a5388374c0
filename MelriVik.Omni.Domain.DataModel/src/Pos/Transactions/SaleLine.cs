/*
 * Models one item line of a transaction with its unit prices, amounts, discounts and state flags.
 * The parameterless constructor gives every money value zero with no currency, creates empty
 * discounts and a new GUID id. The full constructor runs it first, then overwrites every value
 * passed in. Voiding the line also marks it dirty.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using MelriVik.Omni.Domain.DataModel.Pos.Items;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions.Calculators.Price;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions.Discounts;

namespace MelriVik.Omni.Domain.DataModel.Pos.Transactions
{
    /// <summary>
    /// One item line of a transaction. Quantities are positive; a return line is marked by
    /// IsReturnLine and counts against the totals.
    /// </summary>
    public class SaleLine
    {
        public string Id { get; set; }
        public int LineNumber { get; set; }
        public RetailItem Item { get; set; }
        public decimal Quantity { get; set; }
        /// <summary>
        /// For a return line: the quantity of the line it returns, which its manual discount was
        /// given for.
        /// </summary>
        public decimal ReturnQuantity { get; set; }
        public Money UnitPrice { get; set; }
        public Money UnitPriceWithTax { get; set; }
        public Money NetAmount { get; set; }
        public Money GrossAmount { get; set; }
        public Money TaxAmount { get; set; }
        public Discount LineDiscount { get; set; }
        public Discount ManualDiscount { get; set; }
        public List<DiscountLine> Discounts { get; set; }
        public bool PriceOverridden { get; set; }
        public bool Voided { get; set; }
        public bool IsReturnLine { get; set; }
        public int OriginalTransactionLineNo { get; set; }
        public bool Dirty { get; set; }
        /// <summary>
        /// Left out of data-contract serialization, so a deserialized line has no price calculator
        /// until one is assigned.
        /// </summary>
        [IgnoreDataMember]
        public PriceCalculator PriceCalculator { get; set; }

        public SaleLine()
        {
            Id = Guid.NewGuid().ToString();
            // The cast to Currency picks which Money constructor overload the null argument binds
            // to.
            UnitPrice = new Money(decimal.Zero, (Base.Setup.Currency)null);
            UnitPriceWithTax = new Money(decimal.Zero, (Base.Setup.Currency)null);
            NetAmount = new Money(decimal.Zero, (Base.Setup.Currency)null);
            GrossAmount = new Money(decimal.Zero, (Base.Setup.Currency)null);
            TaxAmount = new Money(decimal.Zero, (Base.Setup.Currency)null);
            LineDiscount = new Discount();
            ManualDiscount = new Discount();
            // Starts as an empty list, so callers can add discount lines without a null check.
            Discounts = new List<DiscountLine>();
        }

        public SaleLine(int lineNumber, Money unitPrice, Money unitPriceWithTax, decimal quantity, Money netAmount, Money grossAmount,
            Money taxAmount, bool priceOverridden, bool voided, Discount lineDiscount, Discount manualDiscount) : this()
        {
            // this() has already run, so Id and Discounts are set even though this constructor
            // does not assign them.
            LineNumber = lineNumber;
            UnitPrice = unitPrice;
            UnitPriceWithTax = unitPriceWithTax;
            Quantity = quantity;
            NetAmount = netAmount;
            GrossAmount = grossAmount;
            TaxAmount = taxAmount;
            PriceOverridden = priceOverridden;
            Voided = voided;
            // A null discount passed in here replaces the empty Discount from the parameterless
            // constructor.
            LineDiscount = lineDiscount;
            ManualDiscount = manualDiscount;
        }

        public void Void()
        {
            Voided = true;
            // Dirty is set along with Voided, so voiding also flags the line as changed.
            Dirty = true;
        }
    }
}
