/*
 * Exercises TransactionService with a local repository that prices every item at 50 and holds no
 * tax setup. TenderTypeService runs over a repository that builds a tender type for whatever
 * function it is asked for. One test checks which function each tender name maps to, and that a
 * card tender above the balance is refused. The other checks that receipt numbers continue from
 * the terminal's last one kept in device settings, whether or not the back office answers.
 */
using MelriVik.Omni.Domain.DataModel.Base;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using MelriVik.Omni.Domain.DataModel.Pos.Items;
using MelriVik.Omni.Domain.DataModel.Pos.Payments.Exception;
using MelriVik.Omni.Domain.DataModel.Pos.TenderTypes;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions;
using MelriVik.Omni.Domain.Services.Pos.TenderTypes;
using MelriVik.Omni.Domain.Services.Pos.Terminals;
using MelriVik.Omni.Domain.Services.Pos.Transactions;
using Plugin.Settings;
using Money = MelriVik.Omni.Domain.DataModel.Base.Retail.Money;

namespace Pos.Tests.Domain
{
    /// <summary>
    /// Tender types and receipt numbers through 010's services. The receipt numbers are kept in the
    /// device's settings, shared with every test that uses them.
    /// </summary>
    [Collection("Device settings")]
    public class TenderAndReceiptTests
    {
        /// <summary>
        /// Every item costs 50, so the single B line in the card test leaves a balance of 50.
        /// </summary>
        private readonly ILocalTransactionRepository local = Fake.Of<ILocalTransactionRepository>(new()
        {
            ["GetItemPrice"] = a => 50m,
            ["GetTaxSetup"] = a => new Dictionary<string, string>()
        });

        private static Terminal NewTerminal(string id) =>
            new Terminal(id) { Store = new Store("S1") { Currency = new Currency("EUR") }, Staff = new Staff("101") };

        [Fact]
        public void CardTenderGetsTheCardTenderType()
        {
            // GetTenderType receives the tender function as its first argument and returns a type
            // with that function. The asserts therefore show which function each name asks for.
            // Under-tender is allowed, so 30 against 50 passes.
            var tenderTypeService = new TenderTypeService(Fake.Of<ITenderTypeRepository>(new()
            {
                ["GetTenderType"] = a => new TenderType(a[0].ToString()) { Function = (TenderTypeFunction)a[0], AllowUnderTender = true }
            }));
            var service = new TransactionService(local);
            var sale = service.CreateRetailTransaction(NewTerminal("1"), Fake.Of<IRemoteTerminalRepository>(new()), null);
            service.AddItemToRetailTransaction(sale, new RetailItem("B"), 1);

            Assert.Equal(TenderTypeFunction.EftPayment, tenderTypeService.GetTenderTypeByName(TenderTypeName.Card, "S1").Function);
            Assert.Equal(TenderTypeFunction.Type_Points, tenderTypeService.GetTenderTypeByName(TenderTypeName.Point, "S1").Function);
            Assert.True(service.ValidateCardTenderCanBeAddedToTransaction(tenderTypeService, sale, new Money(30, "EUR"), "S1"));
            // 60 exceeds the 50 balance, and this tender type does not allow over-tender.
            Assert.Throws<OvertenderingNotAllowedException>(() =>
                service.ValidateCardTenderCanBeAddedToTransaction(tenderTypeService, sale, new Money(60, "EUR"), "S1"));
        }

        [Fact]
        public void ReceiptNumbersFollowOnFromTheTerminalsLastOne()
        {
            // The stored previous receipt id is reset first, because these settings are shared
            // across the collection and an earlier test may have left a value.
            CrossSettings.Current.AddOrUpdateValue(TransactionService.PreviousReceiptIDKey, string.Empty);
            var reachable = true;
            // GetLastReceiptID always throws. It throws NoSequenceRecord first, then a
            // communication error once reachable is set to false.
            var remote = Fake.Of<IRemoteTerminalRepository>(new()
            {
                ["GetLastReceiptID"] = a => throw new DordaViaException(reachable ? StatusCode.NoSequenceRecord : StatusCode.SRV_Communication_Unavailable)
            });
            var service = new TransactionService(local);
            var terminal = NewTerminal("1");

            // The first sale of a terminal the back office holds no sequence for.
            var first = service.CreateRetailTransaction(terminal, remote, null);
            // The first ten digits carry terminal 1 and the last nine carry sequence 1, the same
            // layout as the terminal 12 number below.
            Assert.Equal("0000000001000000001", first.ReceiptNumber);
            // Posting the sale locally stores its number as the terminal's previous receipt, and
            // the next number continues from it.
            service.PostRetailTransactionLocally(local, remote, new OffLineTransaction(first));

            // A recalled sale numbered on terminal 12 moves nothing on terminal 1.
            var recalled = new RetailTransaction { Terminal = terminal, ReceiptNumber = "0000000012000000050" };
            service.PostRetailTransactionLocally(local, remote, new OffLineTransaction(recalled));

            reachable = false;
            // With the back office unreachable, numbering continues from the stored 1 to 2, and
            // the recalled sale's 50 is not used.
            Assert.Equal("0000000001000000002", service.CreateRetailTransaction(terminal, remote, null).ReceiptNumber);
        }
    }
}
