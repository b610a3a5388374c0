/*
 * Exercises the SQLite local database directly. Each test gets a new temporary folder with the
 * schema, fills it through the import repositories the way replication would, and reads it back
 * through the repositories the app uses. Dispose clears the process-wide custom path, drops pooled
 * connections and deletes the folder. NewSale builds a sale over the seeded rows with the local
 * price, tax and transaction calculators. The calculation, unfinished-sale, offline-queue and
 * journal tests therefore all work on the same sale: 2 shirts at 15, paid 30 in cash.
 */
using Infrastructure.Data.SQLite.Pos;
using Infrastructure.Data.SQLite.Pos.DataImport;
using Infrastructure.Data.SQLite.Pos.DB;
using Infrastructure.Data.SQLite.Pos.Items;
using Infrastructure.Data.SQLite.Pos.TenderTypes;
using Infrastructure.Data.SQLite.Pos.Terminals;
using Infrastructure.Data.SQLite.Pos.Transactions;
using Infrastructure.Data.SQLite.Pos.Users;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using MelriVik.Omni.Domain.DataModel.Base.Setup.Exceptions;
using MelriVik.Omni.Domain.DataModel.Base.Setup.SpecialCase;
using MelriVik.Omni.Domain.DataModel.Pos.Items.SpecialCase;
using MelriVik.Omni.Domain.DataModel.Pos.Payments;
using MelriVik.Omni.Domain.DataModel.Pos.Replication;
using MelriVik.Omni.Domain.DataModel.Pos.TenderTypes;
using MelriVik.Omni.Domain.DataModel.Pos.TenderTypes.SpecialCase;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions.Exceptions;
using MelriVik.Omni.Domain.Services.Pos.Calculation;
using MelriVik.Omni.Domain.Services.Pos.Transactions.Calculators;
using Microsoft.Data.Sqlite;

namespace Pos.Tests.Data
{
    /// <summary>
    /// The local database (013) in a database file of its own per test. SqliteHelper keeps one
    /// path for the process, so these tests share a collection with every other test that uses it.
    /// </summary>
    [Collection("LocalDatabase")]
    public class LocalDatabaseTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder and database
        /// file.
        /// </summary>
        private readonly string folder = Directory.CreateTempSubdirectory("posdb").FullName;
        /// <summary>
        /// This one repository feeds prices, tax and calculation data to NewSale. It also stores
        /// the unfinished, offline and journalled sales the tests read back.
        /// </summary>
        private readonly TransactionRepository transactions = new TransactionRepository();

        public LocalDatabaseTests()
        {
            // After this call SqliteHelper points at this folder, and every repository in the test
            // opens that file.
            DB.CreateTables(folder);
        }

        public void Dispose()
        {
            // Clears the process-wide path so the next test does not open this folder's file.
            SqliteHelper.CustomPath = null;
            // Pooled connections can keep the database file open, which could stop the folder from
            // being deleted.
            SqliteConnection.ClearAllPools();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void CreateTablesMakesTheSchemaInTheGivenFolder()
        {
            // An empty folder argument keeps the path the constructor set, as the first assertion
            // shows.
            DB.CreateTables(string.Empty);

            Assert.Equal(Path.Combine(folder, SqliteHelper.DbName), SqliteHelper.DatabaseFilePath);
            // The schema has 39 tables. sqlite_sequence is left out because SQLite adds it by
            // itself for AUTOINCREMENT tables.
            Assert.Equal(39L, Scalar("select count(*) from sqlite_master where type='table' and name <> 'sqlite_sequence'"));
        }

        [Fact]
        public void ReplicatedItemReadsBackWithVariantUnitBarcodePriceAndPlu()
        {
            Seed();
            var items = new ItemRepository();

            var item = items.GetRetailItemByBarcode("5700001");
            // Barcode 5700001 leads to item I1, variant V1, unit PCS. The description, unit
            // description and tax group come from the item and unit rows.
            Assert.Equal(("I1", "Shirt", "V1", "PCS", "Pieces", "STD"), (item.Id, item.Description, item.SelectedVariant.Id, item.UnitOfMeasure.Id, item.UnitOfMeasure.Description, item.TaxGroupId));
            Assert.Equal("5700001", item.Barcode.Id);
            // I1 has two store prices in S1: 15 for variant V1 and 12.5 with no variant. Neither
            // lookup returns the item's own UnitPrice of 10.
            Assert.Equal(15m, transactions.GetItemPrice("S1", "I1", "V1", "PCS", "", ""));
            Assert.Equal(12.5m, transactions.GetItemPrice("S1", "I1", "", "PCS", "", ""));
            Assert.Equal("Red", Assert.Single(items.GetVariantsByItemId("I1")).Dimension1);
            // "Old shirt" also contains "shi", but only I1 comes back. I2 is the item marked
            // BlockedOnPos.
            Assert.Equal("I1", Assert.Single(items.RetailItemSearch("shi")).Id);
            Assert.Equal("I1", Assert.Single(items.PluMenuRetailItemsGet()).ItemId);

            // An item without details or product group is imported all the same.
            new ItemImportRepository().Save(new List<ReplItem> { new ReplItem { Id = "I3", Description = "Scarf", SalseUnitOfMeasure = "PCS", TaxItemGroupId = "STD" } });
            Assert.Equal("I3", Assert.Single(items.RetailItemSearch("scarf")).Id);
        }

        [Fact]
        public void ReplicatedStaffKeepsOwnPermissionsWhenAnotherStaffLosesOne()
        {
            Seed();
            // In one batch, ST2 gains VoidLine and ST1's VoidLine row arrives deleted.
            new StaffPermissionImportRepository().Save(new List<ReplStaffPermission>
            {
                new ReplStaffPermission { Id = (int)PermissionEntry.VoidLine, StaffId = "ST2", Type = (int)PermissionType.TypeBool, Value = "1" },
                new ReplStaffPermission { Id = (int)PermissionEntry.VoidLine, StaffId = "ST1", IsDeleted = true }
            });
            var users = new UserRepository();

            Assert.True(users.GetUser("ST2").CanVoidLine());
            // ST1 loses only VoidLine. Its ManagerPrivileges row from Seed stays, so it still logs
            // in with 1234 as a manager.
            Assert.DoesNotContain(users.GetUser("ST1").Permissions, p => p.Entry == PermissionEntry.VoidLine);
            Staff staff = users.LoginUser("ST1", "1234");
            Assert.Equal(("Ann", true), (staff.NameOnPOS, staff.IsManager()));
        }

        [Fact]
        public void ReplicatedTerminalStoreAndTenderTypesReadBack()
        {
            Seed();

            Terminal terminal = new TerminalRepository().GetTerminal("T1");
            Assert.Equal(("S1", "Main", "EUR", "DOM"), (terminal.Store.Id, terminal.Store.Description, terminal.Store.Currency.Id, terminal.Store.TaxGroupId));
            // The flags were stored as the strings "true" and "5" and come back typed. The
            // defaults passed here would show only if a flag were missing.
            Assert.True(terminal.Features.GetFlagBool(FeatureFlagName.TerminalAllowOffline, false));
            Assert.Equal(5, terminal.Features.GetFlagInt(FeatureFlagName.TerminalAutoLogoutAfterMin, 0));

            var tenderTypes = new TenderTypeRepository();
            // Cash is found by its function, Type_Currency, in store S1. Card is found by its id,
            // 3.
            Assert.Equal("Cash", tenderTypes.GetTenderType(TenderTypeFunction.Type_Currency, false, "S1", true).Name);
            Assert.Equal("Card", tenderTypes.GetTenderById("3", "S1", true).Name);
            // A tender id or function that store S1 doesn't have returns an UnknownTenderType
            // object, not null.
            Assert.IsType<UnknownTenderType>(tenderTypes.GetTenderById("9", "S1", false));
            Assert.IsType<UnknownTenderType>(tenderTypes.GetTenderType(TenderTypeFunction.OfflinePayment, "S1", true));
        }

        [Fact]
        public void MissingOrBlockedRecordsAreReportedAsTheCallersExpect()
        {
            Seed();

            // Missing items and staff come back as Unknown objects. A blocked item, an unknown
            // terminal and a wrong password throw instead. The terminal error carries
            // TerminalOrStoreError.
            Assert.IsType<UnknownRetailItem>(new ItemRepository().GetRetailItemById("NOPE", ""));
            Assert.IsType<UnknownRetailItem>(new ItemRepository().GetRetailItemByBarcode("0000"));
            Assert.Throws<ItemBlockedException>(() => new ItemRepository().GetRetailItemById("I2", ""));
            var error = Assert.Throws<POSSQLException>(() => new TerminalRepository().GetTerminal("T9"));
            Assert.Equal(SQLStatusCode.TerminalOrStoreError, error.StatusCode);
            Assert.IsType<UnknownStaff>(new UserRepository().GetUser("NOPE"));
            Assert.Throws<InvalidUsernamePasswordException>(() => new UserRepository().LoginUser("ST1", "bad"));
        }

        [Fact]
        public void PriceAndTaxFromTheDatabaseFeedTheSaleCalculation()
        {
            Seed();

            RetailTransaction sale = NewSale();

            // 2 shirts at the variant price of 15 make a gross of 30. With DOM/STD at 25%, the
            // gross includes the tax: 30 / 1.25 = 24 net, and 30 - 24 = 6 tax.
            Assert.Equal(30m, sale.GrossAmount.Value);
            Assert.Equal(24m, sale.NetAmount.Value);
            Assert.Equal(6m, sale.TaxAmount.Value);
        }

        [Fact]
        public void OpenSaleSavedTwiceRestoresOnceAndDeletes()
        {
            Seed();
            RetailTransaction sale = NewSale();

            // Saving the same open sale twice must leave one copy. It restores with a single line
            // of quantity 2 and its 30 cash tender.
            transactions.SaveUnfinishedTransaction(sale);
            transactions.SaveUnfinishedTransaction(sale);
            RetailTransaction restored = transactions.GetFirstUnfinishedTransaction();

            Assert.Equal(sale.Id, restored.Id);
            Assert.Equal(2m, Assert.Single(restored.SaleLines).Quantity);
            Assert.Equal(("1", 30m), (restored.TenderLines.Single().Payment.TenderType.Id, restored.TenderLines.Single().Payment.Amount.Value));
            transactions.DeleteUnfinishedTransaction(sale.Id);
            Assert.Null(transactions.GetFirstUnfinishedTransaction());
            // Counted in SQL so that the line rows, not just the sale, are shown to be gone after
            // the delete.
            Assert.Equal(0L, Scalar("select count(*) from TRANSACTIONLINE"));
        }

        [Fact]
        public void OfflineSaleIsQueuedMarkedPostedWithItsLinesAndRemoved()
        {
            Seed();
            RetailTransaction sale = NewSale();
            // The sale is queued offline and also saved to the journal.
            transactions.PostOffLineTransaction(new OffLineTransaction(sale));
            transactions.SaveTransactionToJournal(sale);

            // While the sale is unposted, the queue returns it with its line, and the count is 1.
            OffLineTransaction queued = Assert.Single(transactions.GetOffLineTransactions(true));
            Assert.Equal((sale.Id, false, 1), (queued.RetailTransaction.Id, queued.Posted, queued.RetailTransaction.SaleLines.Count));
            Assert.Equal(1L, transactions.GetOffLineTransactonCount());

            // Marking the sale as posted records server id SRV-1 and number 77. From then on the
            // sale is found under SRV-1, both in the queue and in the journal.
            transactions.MarkOffLineTransactionAsPosted(sale.Id, "SRV-1", "77");
            OffLineTransaction posted = transactions.GetOffLineTransaction("SRV-1");
            Assert.Equal((true, "77", 1, 1), (posted.Posted, posted.RetailTransaction.TransactionNumber, posted.RetailTransaction.SaleLines.Count, posted.RetailTransaction.TenderLines.Count));
            Assert.Single(transactions.LoadTransactionFromJournal("SRV-1").SaleLines);

            transactions.DeleteOffLineTransaction("SRV-1", true);
            Assert.Equal(0L, transactions.GetOffLineTransactonCount());
            // After the queued sale is deleted, one TRANSACTIONLINE row remains. The sale was
            // saved both to the offline queue and to the journal.
            Assert.Equal(1L, Scalar("select count(*) from TRANSACTIONLINE"));
        }

        [Fact]
        public void JournalledSaleLoadsBackRecovered()
        {
            Seed();
            RetailTransaction sale = NewSale();
            sale.EndDateTime = DateTime.Now;

            transactions.SaveTransactionToJournal(sale);
            RetailTransaction loaded = transactions.LoadTransactionFromJournal(sale.Id);

            Assert.Equal(sale.Id, Assert.Single(transactions.LoadTransactionsFromJournal()).Id);
            // Staff, store, item and tender type come back with their names from the seeded
            // tables.
            Assert.Equal(("Ann", "Main", "Shirt"), (loaded.Terminal.Staff.NameOnPOS, loaded.Terminal.Store.Description, loaded.SaleLines[0].Item.Description));
            Assert.Equal(("Cash", 30m), (loaded.TenderLines[0].Payment.TenderType.Name, loaded.GrossAmount.Value));
            // The tax is checked only after Calculate runs on the loaded sale. It comes to the
            // same 6 as the new sale.
            loaded.Calculate();
            Assert.Equal(6m, loaded.TaxAmount.Value);
        }

        [Fact]
        public void ReplicationStatusKeepsTheKeysOfEachTable()
        {
            var status = new ReplicationStatusRepository();
            string lastKey = "", maxKey = "";

            // The status is saved under ItemUom's name and read under ItemUOM's, and both keys
            // come back.
            status.Save(TableName.ItemUom.ToString(), true, "100", "900", 100, 250, "t", false);
            status.GetLastKey(TableName.ItemUOM.ToString(), ref lastKey, ref maxKey);

            Assert.Equal(("100", "900"), (lastKey, maxKey));
            // The status text ends with the counts 100 and 250 that were passed to Save.
            Assert.EndsWith(" 100/250", status.GetLastUpdatingTableStatus(100));
        }

        /// <summary>
        /// A sale as the app builds it offline: no receipt or transaction number, the local
        /// calculators, one item by barcode and a cash payment.
        /// </summary>
        private RetailTransaction NewSale()
        {
            // The terminal from the database gets staff ST1 here, the same staff the payment below
            // names.
            Terminal terminal = new TerminalRepository().GetTerminal("T1");
            terminal.Staff = new UserRepository().GetUser("ST1");
            // The one repository is the data source for both calculators and for all three
            // arguments of Calculation.
            var sale = new RetailTransaction(terminal, new DefaultPriceCalculator(transactions), new VATTaxCalculator(transactions))
            {
                TransactionCalculator = new Calculation(transactions, transactions, transactions)
            };
            // Barcode 5700001 gives I1 in V1 at 15, so 2 of them make 30.
            sale.AddSaleLine(new ItemRepository().GetRetailItemByBarcode("5700001"), 2);
            // A Cash payment of exactly the 30 gross, in the store's EUR, so the sale is fully
            // paid.
            sale.AddTenderLine(new Payment
            {
                Amount = new Money(30m, terminal.Store.Currency),
                TenderType = new TenderTypeRepository().GetTenderById("1", "S1", true),
                StoreId = "S1",
                TerminalId = "T1",
                StaffId = "ST1",
                DateTime = DateTime.Now
            });
            return sale;
        }

        /// <summary>
        /// Replicated rows as the server sends them: strings never null.
        /// </summary>
        private static List<T> Rows<T>(params T[] rows)
        {
            // Reflection sets every null string property of each row to an empty string.
            // Properties of other types are left alone.
            foreach (var row in rows)
                foreach (var p in typeof(T).GetProperties().Where(p => p.PropertyType == typeof(string) && p.GetValue(row) == null))
                    p.SetValue(row, "");
            return rows.ToList();
        }

        /// <summary>
        /// Builds store S1 in EUR with terminal T1, staff ST1 (manager with VoidLine, password
        /// 1234) and ST2, Cash and Card tenders, 25% tax for DOM/STD, and items I1 and blocked I2.
        /// I1 has variant V1, barcode 5700001, prices 12.5 and 15, and one PLU key.
        /// </summary>
        private void Seed()
        {
            new CurrencyImportRepository().Save(Rows(new ReplCurrency { CurrencyCode = "EUR", Description = "Euro" }));
            new CurrencyExchRateImportRepository().Save(Rows(new ReplCurrencyExchRate { CurrencyCode = "EUR", CurrencyFactor = 1m }));
            new StoreImportRepository().Save(Rows(new ReplStore { Id = "S1", Name = "Main", Currency = "EUR", TaxGroup = "DOM" }));
            var features = new FeatureFlags();
            // The flags are stored as strings. The terminal test reads them back as a bool and an
            // int.
            features.Flags[FeatureFlagName.TerminalAllowOffline] = "true";
            features.Flags[FeatureFlagName.TerminalAutoLogoutAfterMin] = "5";
            new TerminalImportRepository().Save(Rows(new ReplTerminal { Id = "T1", StoreId = "S1", Features = features }));
            // ST2 has no password and no permissions here. The staff test grants it VoidLine.
            new StaffImportRepository().Save(Rows(new ReplStaff { Id = "ST1", Name = "Ann", Password = "1234" }, new ReplStaff { Id = "ST2", Name = "Bo" }));
            new StaffPermissionImportRepository().Save(Rows(
                new ReplStaffPermission { Id = (int)PermissionEntry.ManagerPrivileges, StaffId = "ST1", Type = (int)PermissionType.TypeBool, Value = "1" },
                new ReplStaffPermission { Id = (int)PermissionEntry.VoidLine, StaffId = "ST1", Type = (int)PermissionType.TypeBool, Value = "1" }));
            new StoreTenderTypeImportRepository().Save(Rows(
                new ReplStoreTenderType { StoreID = "S1", TenderTypeId = "1", Name = "Cash", TenderFunction = (int)TenderTypeFunction.Type_Currency, AllowOverTender = true, ValidOnMobilePOS = true },
                new ReplStoreTenderType { StoreID = "S1", TenderTypeId = "3", Name = "Card", TenderFunction = (int)TenderTypeFunction.OnlinePayment, ValidOnMobilePOS = true }));
            new TaxSetupImportRepository().Save(Rows(new ReplTaxSetup { BusinessTaxGroup = "DOM", ProductTaxGroup = "STD", TaxPercent = 25m }));
            new UnitOfMeasureImportRepository().Save(Rows(new ReplUnitOfMeasure { Id = "PCS", Description = "Pieces" }));
            // I1's UnitPrice of 10 is never the price these tests get back. The store prices below
            // are used instead.
            new ItemImportRepository().Save(Rows(
                new ReplItem { Id = "I1", Description = "Shirt", SalseUnitOfMeasure = "PCS", TaxItemGroupId = "STD", UnitPrice = 10m },
                new ReplItem { Id = "I2", Description = "Old shirt", SalseUnitOfMeasure = "PCS", TaxItemGroupId = "STD", BlockedOnPos = true }));
            new ItemVariantRegistrationImportRepository().Save(Rows(new ReplItemVariantRegistration { ItemId = "I1", VariantId = "V1", VariantDimension1 = "Red" }));
            new BarcodeImportRepository().Save(Rows(new ReplBarcode { Id = "5700001", ItemId = "I1", VariantId = "V1", UnitOfMeasure = "PCS" }));
            // The price row without a variant answers a lookup that passes no variant. The V1 row
            // prices the barcode sale.
            new PriceImportRepository().Save(Rows(
                new ReplPrice { StoreId = "S1", ItemId = "I1", UnitOfMeasureId = "PCS", UnitPrice = 12.5m },
                new ReplPrice { StoreId = "S1", ItemId = "I1", VariantId = "V1", UnitOfMeasureId = "PCS", UnitPrice = 15m }));
            new PluImportRepository().Save(Rows(new ReplPlu { StoreId = "S1", PageId = 1, PageIndex = 1, ItemId = "I1" }));
        }

        private static long Scalar(string sql)
        {
            // Opens the file at SqliteHelper's current path, so it queries this test's database.
            // COUNT comes back as a long.
            using (var conn = SqliteHelper.DatabaseConnection())
            using (var cmd = new SqliteCommand(sql, conn))
            {
                return (long)cmd.ExecuteScalar();
            }
        }
    }
}
