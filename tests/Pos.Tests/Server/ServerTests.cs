/*
 * Runs the app's server jobs against the in-process server that the class fixture starts:
 * replication, remote calculation and posting, suspension, shift changes, loyalty and customer
 * lookups, stock and price checks, and ping. One ServerFixture serves every test in the class, so
 * the local database, the server's data and the ServerUrl setting carry over from one test to the
 * next. Terminal() calls EnsureReplicated, so a test that needs local terminal, staff, item or
 * tender data gets a full replication unless one has already run. Sales are built through
 * TransactionService over the local repository and sent to the server through the remote
 * repositories.
 */
using Infrastructure.Data.SQLite.Pos.DataImport;
using Infrastructure.Replication.Pos;
using MelriVik.Omni.Domain.DataModel.Base;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using MelriVik.Omni.Domain.DataModel.Base.Setup.SpecialCase;
using MelriVik.Omni.Domain.DataModel.Loyalty.Members;
using MelriVik.Omni.Domain.DataModel.Pos.Items;
using MelriVik.Omni.Domain.DataModel.Pos.Payments;
using MelriVik.Omni.Domain.DataModel.Pos.TenderTypes;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions;
using MelriVik.Omni.Domain.Services.Pos.Calculation;
using MelriVik.Omni.Domain.Services.Pos.Customers;
using MelriVik.Omni.Domain.Services.Pos.Items;
using MelriVik.Omni.Domain.Services.Pos.LoyaltyContacts;
using MelriVik.Omni.Domain.Services.Pos.TenderTypes;
using MelriVik.Omni.Domain.Services.Pos.Transactions;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Base;
using Newtonsoft.Json.Linq;
using Plugin.Settings;
using Local = Infrastructure.Data.SQLite.Pos;
using Remote = MelriVik.Omni.Infrastructure.Data.Omniservice.Pos;

namespace Pos.Tests.Server
{
    /// <summary>
    /// The app's server jobs against the replacement, through the classes the app joins: 015's
    /// replication into 013, 010's services over 012's repositories.
    /// </summary>
    public class ServerTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture fixture;
        /// <summary>
        /// The local repository serves as the service's repository and as all three Calculation
        /// arguments, so local calculation reads the replicated prices.
        /// </summary>
        private readonly Local.Transactions.TransactionRepository local = new Local.Transactions.TransactionRepository();
        private readonly Remote.Transactions.TransactionRepository remote = new Remote.Transactions.TransactionRepository();
        /// <summary>
        /// Remote terminal repository, passed to every create, post and suspend call.
        /// </summary>
        private readonly Remote.Terminals.TerminalRepository terminals = new Remote.Terminals.TerminalRepository();
        private readonly TransactionService service;

        public ServerTests(ServerFixture fixture)
        {
            this.fixture = fixture;
            // xUnit builds a new class instance for each test, so the service is fresh each time
            // while the database behind it is shared.
            service = new TransactionService(local);
        }

        /// <summary>
        /// Loads terminal P0001 from the local database, so replication must come first, then sets
        /// staff 101, the same id that PayCash puts on each payment.
        /// </summary>
        private MelriVik.Omni.Domain.DataModel.Base.Setup.Terminal Terminal()
        {
            fixture.EnsureReplicated();
            var terminal = new Local.Terminals.TerminalRepository().GetTerminal("P0001");
            terminal.Staff = new Local.Users.UserRepository().GetUser("101");
            return terminal;
        }

        private RetailTransaction NewSale(string itemId, string unitId, decimal quantity)
        {
            var sale = service.CreateRetailTransaction(Terminal(), terminals, new Calculation(local, local, local));
            return service.AddItemToRetailTransaction(sale, new Local.Items.ItemRepository().GetRetailItemById(itemId, unitId), quantity);
        }

        private void PayCash(RetailTransaction sale)
        {
            // Cash is looked up in the replicated tender types for store S0001.
            var cash = new TenderTypeService(new Local.TenderTypes.TenderTypeRepository()).GetTenderTypeByName(TenderTypeName.Cash, "S0001");
            // Paying exactly BalanceAmount in the store's currency settles the sale in full, which
            // posting needs.
            sale.AddTenderLine(new Payment { Amount = new Money(sale.BalanceAmount.Value, sale.Terminal.Store.Currency), TenderType = cash, StoreId = "S0001", TerminalId = "P0001", StaffId = "101" });
        }

        [Fact]
        public void Full_replication_fills_the_local_database_and_an_incremental_one_brings_only_the_changes()
        {
            // Full replication in batches of 2, so tables with more than two rows arrive over
            // several pages.
            fixture.Replicate(true);
            Assert.Equal("Tea", new Local.Items.ItemRepository().GetRetailItemById("40010", "CUP").Description);
            Assert.Equal(3.0m, local.GetItemPrice("S0001", "40010", "", "CUP", "", ""));
            Assert.Equal("Cara", new Local.Users.UserRepository().GetUser("103").FirstName);
            Assert.Equal("S0001", new Local.Terminals.TerminalRepository().GetTerminal("P0001").Store.Id);
            Assert.Equal("Coffee", new Local.Hierarchies.HierarchyRepository().GetHierarchy("MENU").Nodes[0].Leafs[0].Description);
            // The status text records the page reached. This checks that the last table finished
            // on its third of three pages.
            Assert.EndsWith("Leaf 3/3", new ReplicationStatusRepository().GetLastUpdatingTableStatus(2));

            // Changes the server's data directly, so the incremental runs below have one changed
            // item and one deleted staff row to bring.
            fixture.Server.Data.Change("Items", x => (string)x["Id"] == "40010", x => x["Description"] = "Green tea");
            fixture.Server.Data.Change("Staff", x => (string)x["Id"] == "103", x => x["IsDeleted"] = true);
            new ItemReplication().Replicate("test-device", "MPOS", "S0001", false, 2);
            // Only the single changed item comes over, so the item table ends after one page.
            Assert.Equal("Item 1/1", new ReplicationStatusRepository().GetLastUpdatingTableStatus(2));
            fixture.Replicate(false);

            Assert.Equal("Green tea", new Local.Items.ItemRepository().GetRetailItemById("40010", "CUP").Description);
            // A deleted staff row comes back as UnknownStaff rather than as a missing result.
            Assert.IsType<UnknownStaff>(new Local.Users.UserRepository().GetUser("103"));
            // An incremental run leaves unchanged rows in place.
            Assert.Equal("Coffee", new Local.Items.ItemRepository().GetRetailItemById("40000", "CUP").Description);
        }

        [Fact]
        public void A_sale_is_calculated_posted_emailed_and_refunded_on_the_server()
        {
            // Two cups at 3.50 give a gross of 7.00, the price the stock test also checks on the
            // server.
            var sale = service.CalculateRetailTransactionRemotely(remote, NewSale("40000", "CUP", 2)).Transaction;
            Assert.Equal(7.00m, sale.GrossAmount.Value);
            Assert.Equal(6.31m, sale.NetAmount.Value);
            PayCash(sale);
            var posted = service.PostRetailTransactionRemotely(remote, terminals, sale).Transaction;
            // The receipt number starts with a fixed prefix that includes the terminal id.
            Assert.StartsWith("00000P0001", posted.ReceiptNumber);
            Assert.True(service.EmailReceipt(remote, posted, "jon@example.com"));

            // The posted sale is read back from the server, so the refund refers to what the
            // server stored.
            var original = service.GetTransactionByReceiptNumberAsync(remote, "S0001", "P0001", posted.ReceiptNumber).Result;
            var refund = service.CreateRetailTransaction(Terminal(), terminals, new Calculation(local, local, local));
            refund.RefundedReceiptNo = original.ReceiptNumber;
            // Adds one unit of the original's first line and links it to that line, so the refund
            // is one cup: -3.50 gross.
            service.AddItemToRetailTransaction(refund, original.SaleLines[0].Item, 1, 1, false, original.SaleLines[0]);
            refund = service.CalculateRefundTransactionAsync(local, remote, refund).Result;
            Assert.Equal(-3.50m, refund.GrossAmount.Value);
            PayCash(refund);
            var postedRefund = service.PostRefundTransactionAsync(local, remote, terminals, new Local.TenderTypes.TenderTypeRepository(), refund).Result;
            // Refund receipt numbers sort after the sale's in ordinal order, so numbering
            // increases per terminal.
            Assert.True(string.CompareOrdinal(postedRefund.ReceiptNumber, posted.ReceiptNumber) > 0);

            // Posting the same sale a second time is rejected, and the server's status code
            // appears in brackets in the message.
            var error = Assert.Throws<LSOmniException>(() => service.PostRetailTransactionRemotely(remote, terminals, sale));
            Assert.Contains("[0099]", error.Message);
        }

        [Fact]
        public void A_sale_is_suspended_listed_and_recalled()
        {
            // Three units at 2.50 each make 7.50.
            var sale = NewSale("40020", "PCS", 3);
            service.SuspendRetailTransactionRemotely(remote, terminals, sale, "Table 4");
            // Other tests in the class may leave suspended sales behind, so the entry is picked
            // out by its description.
            var entry = Assert.Single(service.GetAllSuspendedTransactions(remote, "S0001"), x => x.Description == "Table 4");
            Assert.Equal(7.50m, entry.Amount);

            // Recalling the sale takes it off the server's list, as the last assertion checks.
            var recalled = service.GetSuspendedRetailTransaction(remote, entry.Id, Terminal());
            Assert.Equal(sale.ReceiptNumber, recalled.ReceiptNumber);
            Assert.Equal(7.50m, recalled.GrossAmount.Value);
            Assert.DoesNotContain(service.GetAllSuspendedTransactions(remote, "S0001"), x => x.Id == entry.Id);
        }

        [Fact]
        public void A_float_entry_shows_on_the_x_report()
        {
            // Records a 50 cash entry for staff 101. The report below must show it with two
            // decimals.
            Assert.True(service.ShiftCanges(remote, "S0001", "P0001", "101", 50m, true, TenderTypeName.Cash));
            var report = service.PrintXZReport(remote, "S0001", "P0001", "101", true);
            Assert.Contains(report, x => x.Text == "Float entries 50.00");
        }

        [Fact]
        public void Loyalty_contacts_are_found_by_search_and_by_card()
        {
            var contacts = new Remote.LoyaltyContacts.LoyaltyContactRepository();
            // A search by phone number must return exactly one contact.
            var found = new LoyaltyContactService().ContactSearch(contacts, ContactSearchType.Phone, "555 3002");
            Assert.Equal("Helgi Member", Assert.Single(found).Name);
            var member = new LoyaltyContactService().ContactGetByCardId(contacts, "10021");
            Assert.Equal(1200m, member.Account.PointBalance);
            // An unknown card raises LSOmniException with UserNotFound instead of returning
            // nothing.
            var error = Assert.Throws<LSOmniException>(() => new LoyaltyContactService().ContactGetByCardId(contacts, "99999"));
            Assert.Equal(StatusCode.UserNotFound, error.StatusCode);
        }

        [Fact]
        public void Customers_are_found_by_name_and_number()
        {
            var customers = new CustomerService(new Remote.Customers.CustomerRepository());
            // Both matches come back, in this order.
            Assert.Equal(new[] { "C00010", "C00030" }, customers.CustomerSearchAsync(CustomerSearchType.Name, "JON", 500).Result.Select(x => x.Id));
            Assert.Equal("Sigrid Olafsdottir", customers.CustomerGetByIdAsync("C00020").Result.Name);
        }

        [Fact]
        public void Item_stock_and_price_are_checked_on_the_server()
        {
            var items = new Remote.Items.ItemRepository();
            // Stock is checked on the server, and two entries come back in this order.
            var stock = new ItemService().RetailItemsInStockGetAsync(items, string.Empty, "P0001", "40030", "001").Result;
            Assert.Equal(new[] { 12m, 4m }, stock.Select(x => x.QtyInventory));
            var coffee = new Local.Items.ItemRepository().GetRetailItemById("40000", "CUP");
            // The server's price for a cup matches the 3.50 a unit in the sale test.
            Assert.Equal(3.50m, new ItemService().RetailItemPriceCheckAsync(items, coffee, Terminal()).Result);
        }

        [Fact]
        public void Ping_answers_and_a_server_that_does_not_answer_raises_the_callers_exception()
        {
            Assert.StartsWith("PONG", new UtilityRepository().Ping(3));
            try
            {
                // Nothing listens on loopback port 1, so the call fails. The setting is
                // process-wide, so the finally block restores it; without that, later tests would
                // reach the dead address.
                CrossSettings.Current.AddOrUpdateValue("ServerUrl", "http://127.0.0.1:1");
                var error = Assert.Throws<LSOmniException>(() => new UtilityRepository().Ping(3));
                Assert.Equal(StatusCode.Service_Unreachable, error.StatusCode);
                // The sale still starts.
                Assert.NotNull(service.CreateRetailTransaction(Terminal(), terminals, new Calculation(local, local, local)));
            }
            finally
            {
                // Points the app back at the fixture's server.
                CrossSettings.Current.AddOrUpdateValue("ServerUrl", fixture.Server.Url);
            }
        }
    }
}
