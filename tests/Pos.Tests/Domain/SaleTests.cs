/*
 * Each test builds a fresh sale with NewSale, changes its lines, discounts or tenders, and checks
 * the resulting amounts and status. The calculators' repositories are built with Fake.Of, so every
 * price comes from the Prices table and every tax rate is 25 %. Members not named in a fake return
 * their type's default value.
 */
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using MelriVik.Omni.Domain.DataModel.Pos.Items;
using MelriVik.Omni.Domain.DataModel.Pos.Payments;
using MelriVik.Omni.Domain.DataModel.Pos.TenderTypes;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions.Discounts;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions.Exceptions;
using MelriVik.Omni.Domain.Services.Pos.Calculation;
using MelriVik.Omni.Domain.Services.Pos.Calculation.Interfaces;
using MelriVik.Omni.Domain.Services.Pos.Transactions;
using MelriVik.Omni.Domain.Services.Pos.Transactions.Calculators;
using Money = MelriVik.Omni.Domain.DataModel.Base.Retail.Money;

namespace Pos.Tests.Domain
{
    /// <summary>
    /// A sale priced through RetailTransaction.Calculate with 011's Calculation and 010's price and
    /// tax calculators, on a price and tax source the test fills itself: prices include 25 % tax.
    /// </summary>
    public class SaleTests
    {
        /// <summary>
        /// Gross unit prices that include tax, keyed by item id. Both the local repository and the
        /// price repository read from this table, so every calculator sees the same price.
        /// </summary>
        private static readonly Dictionary<string, decimal> Prices = new() { ["A"] = 125m, ["B"] = 50m, ["C"] = 100m, ["D"] = 100m, ["E"] = 100m };

        private static RetailTransaction NewSale()
        {
            // GetItemPrice reads the item id from its second argument. GetTaxSetup answers the key
            // S;V, which matches the store tax group S and the item tax group V used below.
            var local = Fake.Of<ILocalTransactionRepository>(new()
            {
                ["GetItemPrice"] = a => Prices[(string)a[1]],
                ["GetTaxSetup"] = a => new Dictionary<string, string> { ["S;V"] = "25" }
            });
            // The discount repository names no members, so its calls return default values.
            // PriceGetByCodes reads the item id from its third argument and marks the price as
            // including VAT.
            var calculation = new Calculation(Fake.Of<ICalcDiscountRepository>(new()),
                Fake.Of<ICalcPriceRepository>(new() { ["PriceGetByCodes"] = a => new ReplPrice { UnitPrice = Prices[(string)a[2]], PriceInclVat = true } }),
                Fake.Of<ICalcTaxRepository>(new() { ["VATGet"] = a => 25m }));
            var terminal = new Terminal("1") { Store = new Store("S1") { Currency = new Currency("EUR"), TaxGroupId = "S" }, Staff = new Staff("101") };
            return new RetailTransaction(terminal, new DefaultPriceCalculator(local), new VATTaxCalculator(local)) { TransactionCalculator = calculation };
        }

        /// <summary>
        /// Every item gets tax group V so that it matches the tax setup.
        /// </summary>
        private static RetailItem Item(string id) => new RetailItem(id) { TaxGroupId = "V" };

        /// <summary>
        /// Over-tender is allowed, which lets a 250 payment be taken against a 245 balance.
        /// </summary>
        private static Payment Cash(decimal amount) => new Payment
        {
            Amount = new Money(amount, "EUR"),
            TenderType = new TenderType("1") { Function = TenderTypeFunction.Type_Currency, AllowOverTender = true }
        };

        [Fact]
        public void SaleWithLineAndTotalDiscountIsTaxedAndPaidWithChange()
        {
            var sale = NewSale();
            sale.AddSaleLine(Item("A"), 1);
            sale.AddSaleLine(Item("A"), 1);
            sale.AddSaleLine(Item("B"), 1);
            // Adding A twice merges into one line with quantity 2, so three additions give two
            // lines.
            Assert.Equal(2, sale.SaleLines.Count);
            // Worked example: 2 × 125 = 250 gross. With 25 % tax included, net is 250 / 1.25 = 200
            // and tax is 50.
            Assert.Equal((250m, 200m, 50m), (sale.SaleLines[0].GrossAmount.Value, sale.SaleLines[0].NetAmount.Value, sale.SaleLines[0].TaxAmount.Value));

            sale.SetManualDiscountPercentage(1, 10);
            sale.SetManualDiscountAmount(30);

            // Line A: 10 % of 250 plus its 25 share of the 30; line B: the remaining 5.
            Assert.Equal((200m, 45m), (sale.SaleLines[0].GrossAmount.Value, sale.SaleLines[1].GrossAmount.Value));
            // Worked example: gross is 250 + 50 − 25 − 30 = 245, and net is 245 / 1.25 = 196 with
            // tax 49. The total discount is 25 + 30 = 55.
            Assert.Equal((245m, 196m, 49m, 55m), (sale.GrossAmount.Value, sale.NetAmount.Value, sale.TaxAmount.Value, sale.TotalDiscount.Value));
            Assert.Equal(245m, sale.BalanceAmount.Value);

            sale.AddTenderLine(Cash(250));
            // The sale stays Open after 250 is tendered, because the 5 over the balance has not
            // yet been given back.
            Assert.Equal(TransactionStatus.Open, sale.GetStatus(false));
            var change = sale.GetChangeBackPayment();
            // Change comes as a negative payment: 250 − 245 = 5.
            Assert.Equal(-5m, change.Amount.Value);
            sale.AddTenderLine(change);
            Assert.Equal((245m, 0m), (sale.PaymentAmount.Value, sale.BalanceAmount.Value));
            Assert.Equal(TransactionStatus.Concluded, sale.GetStatus(false));
            // Once the sale has tender lines, voiding the whole transaction throws.
            Assert.Throws<VoidingDueToTenderlinesExceptions>(() => sale.VoidTransaction());
        }

        [Fact]
        public void LinesChangeAndReturnsCountAgainstTheTotal()
        {
            var sale = NewSale();
            sale.AddSaleLine(Item("A"), 2);
            sale.AddSaleLine(Item("B"), 1);
            sale.SetQty(1, 3);
            sale.DecrementQty(1);
            sale.VoidLine(2);
            Assert.Equal(250m, sale.GrossAmount.Value);

            sale.ReturnNextSaleLine = true;
            sale.AddSaleLine(Item("B"), 1);
            Assert.True(sale.SaleLines[2].IsReturnLine);
            // The return line counts against the total: 250 − 50 = 200.
            Assert.Equal(200m, sale.GrossAmount.Value);
        }

        [Fact]
        public void OverriddenPriceIsTheLinesPriceWithTax()
        {
            var sale = NewSale();
            sale.AddSaleLine(Item("A"), 2);
            // The override is a unit price that includes tax: 2 × 100 = 200 gross, 160 net and 40
            // tax.
            sale.PriceOverride(1, 100);

            var line = sale.SaleLines[0];
            Assert.Equal((200m, 160m, 40m), (line.GrossAmount.Value, line.NetAmount.Value, line.TaxAmount.Value));
        }

        [Fact]
        public void TotalDiscountRemainderLandsOnTheLastActiveLine()
        {
            var sale = NewSale();
            sale.AddSaleLine(Item("C"), 1);
            sale.AddSaleLine(Item("D"), 1);
            sale.AddSaleLine(Item("E"), 1);
            sale.AddSaleLine(Item("B"), 1);
            sale.VoidLine(4);

            // Three active lines of 100 share the 10, and the voided B line takes no share.
            // Because 10 does not split evenly three ways, the line shares must still add up to
            // exactly 10.
            sale.SetManualDiscountAmount(10);

            Assert.Equal(10m, sale.TotalDiscount.Value);
            Assert.Equal(10m, sale.SaleLines.Sum(x => x.Discounts.Where(d => d.Type == DiscountType.GrandTotal).Sum(d => d.Amount.Value)));
        }

        [Fact]
        public void DiscountsThatAreTooHighAreRefused()
        {
            var sale = NewSale();
            // With no lines, gross is zero, so the total percentage discount is refused on that
            // ground.
            Assert.Throws<TotalDiscountZeroGrossAmountException>(() => sale.SetManualDiscountPercentage(10));

            sale.AddSaleLine(Item("B"), 2);
            Assert.Throws<LineDiscountPercentageTooHighException>(() => sale.SetManualDiscountPercentage(1, 101));
            // B × 2 is 100 gross. A line percentage of 101 is over 100, and a line amount of 101
            // is more than the line.
            Assert.Throws<LineDiscountHigherThanSaleLineAmountException>(() => sale.SetManualDiscountAmount(1, 101));
            Assert.Throws<TotalDiscountPercentageTooHighException>(() => sale.SetManualDiscountPercentage(101));

            sale.SetManualDiscountAmount(20);
            Assert.Throws<TotalDiscountHighterThanTransactionBalanceException>(() => sale.SetManualDiscountAmount(101));
            // After the 20 discount, the balance is 80, so 101 is refused and the earlier 20 stays
            // in place.
            Assert.Equal((20m, 80m), (sale.ManualDiscount.Amount.Value, sale.BalanceAmount.Value));
        }
    }
}
