/*
 * Recomputes a retail transaction's totals in place, in the store's currency. TransactionCalc
 * resets the header amounts and walks each unvoided sale line: it looks up a price, derives net
 * and with-tax unit prices from the VAT rate, and fills the line's net, gross and tax amounts.
 * DiscountCalc then runs three passes. The first builds manual line discounts, the second spreads
 * the transaction's manual discount over the eligible lines, and the third applies each line's
 * summed discount percentage and rebuilds the header totals, with return lines subtracted.
 */
using System;
using System.Linq;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using MelriVik.Omni.Domain.DataModel.Pos.Items;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions.Calculators.Price;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions.Discounts;
using MelriVik.Omni.Domain.Services.Pos.Calculation.Interfaces;

namespace MelriVik.Omni.Domain.Services.Pos.Calculation
{
    public class Calculation : TransactionCalculator
    {       
        private ICalcDiscountRepository discRepo;
        private ICalcPriceRepository priceRepo;
        private ICalcTaxRepository taxRepo;

        public Calculation(ICalcDiscountRepository discountRepository,
                           ICalcPriceRepository priceRepository,
                           ICalcTaxRepository taxRepository)
        {       
            discRepo = discountRepository;
            priceRepo = priceRepository;
            taxRepo = taxRepository;
        }

        /// <summary>
        /// Mutates and returns the same transaction object, wrapped in a result; discounts are
        /// rebuilt from the manual discount settings on every call.
        /// </summary>
        public override TransactionActionResult TransactionCalc(RetailTransaction transRq)
        {
            // Header totals restart at zero so a repeated call does not add onto earlier results.
            transRq.NetAmount = 
                new Money(decimal.Zero, transRq.Terminal.Store.Currency);
            transRq.GrossAmount =
                new Money(decimal.Zero, transRq.Terminal.Store.Currency);
            transRq.TotalDiscount = 
                new Money(decimal.Zero, transRq.Terminal.Store.Currency);
            transRq.TaxAmount = 
                new Money(decimal.Zero, transRq.Terminal.Store.Currency);

            foreach (var item in transRq.SaleLines.Where(line => line.Voided == false))
            {
                // Discount lines are rebuilt by DiscountCalc; without clearing, a second
                // calculation would apply every discount twice.
                item.Discounts.Clear();

                string TaxGroupId = string.Empty;

                ReplPrice price;

                RetailItem saleLineItem;
                if ((saleLineItem = item.Item) != null)
                {
                    // Sales type 1 and the current time select the price; a missing variant or
                    // unit of measure is passed as null.
                    price = priceRepo.PriceGetByCodes(transRq.Terminal.Store.Id, 1, item.Item.Id,
                        transRq.Terminal.Store.Currency.Id,
                        saleLineItem.SelectedVariant?.Id,
                        saleLineItem.UnitOfMeasure?.Id,
                        DateTime.Now);

                    // The item's tax group picks the VAT rate that converts between net and
                    // with-tax prices.
                    TaxGroupId = saleLineItem.TaxGroupId;
                }
                else
                {
                    price = priceRepo.PriceGetByCodes(transRq.Terminal.Store.Id, 1, item.Item.Id,
                        transRq.Terminal.Store.Currency.Id,
                        string.Empty,
                        string.Empty,
                        DateTime.Now);

                    TaxGroupId = "NO VAT";
                }

                if (item.PriceOverridden)
                {
                    // An overridden price is the price with tax left on the line; the net unit
                    // price is worked out from it.
                    item.UnitPrice = new Money(item.UnitPriceWithTax.Value / (1 + taxRepo.VATGet(transRq.Terminal.Store.TaxGroupId, TaxGroupId) / 100),
                                                            transRq.Terminal.Store.Currency);
                }
                else if (price.PriceInclVat)
                {
                    item.UnitPriceWithTax = new Money(price.UnitPrice, transRq.Terminal.Store.Currency);
                    // VATGet yields a percentage. Example: 12.50 including VAT at rate 25 gives
                    // 12.50 / 1.25 = 10.00 net.
                    item.UnitPrice = new Money(price.UnitPrice / (1 + taxRepo.VATGet(transRq.Terminal.Store.TaxGroupId, TaxGroupId) / 100),
                                                        transRq.Terminal.Store.Currency);
                }
                else
                {
                    // The price record holds both figures, so neither is derived here.
                    item.UnitPriceWithTax = new Money(price.UnitPriceInclVat, transRq.Terminal.Store.Currency);
                    item.UnitPrice = new Money(price.UnitPrice, transRq.Terminal.Store.Currency);
                }

                // Example: quantity 2, unit price 10, with-tax 12.50 gives net 20, gross 25 and
                // tax 5.
                item.NetAmount = new Money(item.Quantity * item.UnitPrice.Value, transRq.Terminal.Store.Currency);
                item.GrossAmount = new Money(item.Quantity * item.UnitPriceWithTax.Value, transRq.Terminal.Store.Currency);
                item.TaxAmount = new Money(item.GrossAmount.Value - item.NetAmount.Value, transRq.Terminal.Store.Currency);

                // DiscountCalc adds onto these with +=, so they must start from zero.
                item.LineDiscount.Amount.Value = 0;
                item.LineDiscount.Percentage = 0;
                // These running sums are overwritten in DiscountCalc once discounts are known.
                transRq.GrossAmount += item.GrossAmount;
                transRq.NetAmount += item.NetAmount;
                transRq.TaxAmount += item.TaxAmount;
            }
            // Must follow line pricing, since the discount passes read each line's gross amount.
            DiscountCalc(transRq);

            return new RetailTransactionActionResult
            {
                Transaction = transRq
            };
        }

        private void DiscountCalc(RetailTransaction transRq)
        {
            decimal totalGrossAmount = 0;
            // First pass, restricted to lines whose item allows discounts.
            foreach (var item in transRq.SaleLines.Where(line => line.Voided == false && line.Item.DiscountAllowed == true))
            {
                // Lines with zero or negative quantity get no manual line discount, but their
                // gross still counts toward the base used below.
                if (item.Quantity > 0)
                {
                    // When both a percentage and an amount are set, the percentage wins.
                    if (item.ManualDiscount.Percentage > 0 || item.ManualDiscount.Amount.Value > 0)
                    {
                        decimal percentToSubtract = 0;
                        decimal incPercentToSubtract = 0;
                        decimal amountToSubtract = 0;
                        if (item.ManualDiscount.Percentage > 0)
                        {
                            incPercentToSubtract = item.ManualDiscount.Percentage;
                            percentToSubtract = incPercentToSubtract/100;
                            // Example: gross 25 at 10 percent gives an amount of 2.50 and a
                            // percentage of 10.
                            amountToSubtract += item.GrossAmount.Value* percentToSubtract;
                        }
                        else if (item.ManualDiscount.Amount.Value > 0)
                        {
                            if (item.ReturnQuantity == 0)
                            {
                                amountToSubtract += item.ManualDiscount.Amount.Value;
                                // The amount is turned into a percentage of line gross so the
                                // third pass can scale net, tax and gross alike; a zero gross
                                // raises DivideByZeroException.
                                percentToSubtract = item.ManualDiscount.Amount.Value / item.GrossAmount.Value;
                                incPercentToSubtract += (percentToSubtract*100);

                            }
                            else
                            {
                                // The manual amount is treated as covering ReturnQuantity units
                                // and prorated to Quantity: amount 6, return quantity 3, quantity
                                // 1 gives 2.
                                amountToSubtract += (item.ManualDiscount.Amount.Value/ item.ReturnQuantity) * item.Quantity;

                                percentToSubtract = ((item.ManualDiscount.Amount.Value / item.ReturnQuantity)* item.Quantity) / item.GrossAmount.Value;
                                incPercentToSubtract += (percentToSubtract * 100);
                            }
                        }
                        var newDisc = new DiscountLine();
                        newDisc.Type = DiscountType.Manual;
                        newDisc.Description = "Manual discount";
                        newDisc.Amount = new Money(amountToSubtract, transRq.Terminal.Store.Currency);
                        newDisc.LineNumber = item.LineNumber;
                        newDisc.Percentage = incPercentToSubtract;
                        item.Discounts.Add(newDisc);
                    }
                }
                totalGrossAmount += item.GrossAmount.Value;
            }
            // Header gross now covers only discount-allowed lines, the base over which an amount
            // discount is shared out.
            transRq.GrossAmount.Value = totalGrossAmount;

            // Sum of the shares already given out, so the last line can take the remainder.
            decimal cumulativeTransDiscount = 0;
            // assuming this is amount only- regular net will be recalculated anyway
            transRq.NetAmount.Value = 0;
            // Tax, discount and the gross accumulator are rebuilt from zero in the third pass.
            transRq.TaxAmount.Value = 0;
            transRq.TotalDiscount.Value = 0;
            totalGrossAmount = 0;

            foreach (var item in transRq.SaleLines.Where(line => line.Voided == false && line.Item.DiscountAllowed == true))
            {
                decimal totalTransDiscPercent = 0;
                decimal totalTransDiscAmount = 0;

                // A percentage transaction discount applies the same rate to every eligible line.
                if (transRq.ManualDiscount.Percentage > 0)
                {
                    totalTransDiscPercent = transRq.ManualDiscount.Percentage;
                    totalTransDiscAmount += (item.GrossAmount.Value * transRq.ManualDiscount.Percentage)/100;
                }
                else if (transRq.ManualDiscount.Amount.Value > 0)
                {
                    // Proportional share: a discount of 10 with line gross 30 out of 100 gives 3.
                    totalTransDiscAmount = (item.GrossAmount.Value / transRq.GrossAmount.Value) * transRq.ManualDiscount.Amount.Value;

                    if (item == transRq.SaleLines.Last(line => line.Voided == false && line.Item.DiscountAllowed == true))
                    {
                        // The last eligible line takes the balance, so the shares add up exactly
                        // to the discount. Example with two decimals, rounding to nearest: 10 over
                        // three equal lines gives 3.33, 3.33 and 3.34.
                        totalTransDiscAmount = transRq.ManualDiscount.Amount.Value - cumulativeTransDiscount; // balance
                    }
                    else
                    {
                        totalTransDiscAmount = Money.Round(totalTransDiscAmount, transRq.Terminal.Store.Currency.DecimalPlaces,
                            transRq.Terminal.Store.Currency.AmountRoundingMethod);
                    }

                    // The share is expressed as a percentage of line gross so it can be summed
                    // with the line's other discounts.
                    totalTransDiscPercent += ((totalTransDiscAmount / item.GrossAmount.Value) * 100);

                    cumulativeTransDiscount += totalTransDiscAmount;
                }

                // Only lines that received a share get a GrandTotal discount line.
                if (totalTransDiscPercent > 0 || totalTransDiscAmount > 0)
                {
                    var goDisc = new DiscountLine();
                    goDisc.Type = DiscountType.GrandTotal;
                    goDisc.Description = "Manual discount";
                    goDisc.Amount = new Money(totalTransDiscAmount, transRq.Terminal.Store.Currency);
                    goDisc.LineNumber = item.LineNumber;
                    goDisc.Percentage = totalTransDiscPercent;
                    item.Discounts.Add(goDisc);
                }
            }

            // Third pass, over all unvoided lines. Lines that do not allow discounts have empty
            // discount lists after the clear, so nothing is taken off them.
            foreach (var item in transRq.SaleLines.Where(line => line.Voided == false))
            {
                decimal DiscPercent = 0;
                decimal DiscAmount = 0;

                foreach (var disc in item.Discounts)
                {
                    // Each percentage was measured against the same undiscounted gross, so summing
                    // them and applying the total once gives the combined discount. Example: 10
                    // percent plus 8 percent on gross 25 takes 4.50 off, leaving 20.50.
                    DiscPercent += disc.Percentage;
                    DiscAmount += disc.Amount.Value;
                }

                item.LineDiscount.Percentage += DiscPercent;
                item.LineDiscount.Amount += new Money(DiscAmount, transRq.Terminal.Store.Currency);

                decimal discPercentToSubtract = DiscPercent/100;

                // The same fraction comes off net, tax and gross, keeping gross equal to net plus
                // tax.
                item.NetAmount -= new Money(item.NetAmount.Value * discPercentToSubtract, transRq.Terminal.Store.Currency);
                item.TaxAmount -= new Money(item.TaxAmount.Value*discPercentToSubtract, transRq.Terminal.Store.Currency);     
                item.GrossAmount -= new Money(item.GrossAmount.Value * discPercentToSubtract, transRq.Terminal.Store.Currency);

                // Return lines reduce every header total instead of adding to it.
                if (item.IsReturnLine)
                {
                    transRq.TotalDiscount -= item.LineDiscount.Amount;
                    transRq.NetAmount -= item.NetAmount;
                    transRq.TaxAmount -= item.TaxAmount;

                    totalGrossAmount -= item.GrossAmount.Value;
                }
                else {
                    transRq.TotalDiscount += item.LineDiscount.Amount;
                    transRq.NetAmount += item.NetAmount;
                    transRq.TaxAmount += item.TaxAmount;
                    totalGrossAmount += item.GrossAmount.Value;
                }
               
            }

            // Header gross becomes the signed sum of discounted lines, replacing the
            // eligible-lines base used for sharing.
            transRq.GrossAmount.Value = totalGrossAmount;
        }
    }
}
