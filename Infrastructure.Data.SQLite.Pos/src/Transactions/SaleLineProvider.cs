/*
 * Stores point-of-sale sale lines in the TRANSACTIONLINE SQLite table, keyed by transaction id
 * together with the saved-transaction type. Save inserts one row per line and then passes each of
 * the line's discounts to AutomaticDiscountProvider with a sequence number. GetLines reads the
 * rows back through SaleLinePopulator, then attaches each line's stored discounts and reloads the
 * variants of retail items. DeleteLines calls GetLines first so it can remove each line's discount
 * rows by line id, and only then deletes the line rows. A line is found again only with the same
 * transaction type it was saved under.
 */
using MelriVik.Omni.Domain.DataModel.Base;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using MelriVik.Omni.Domain.DataModel.Pos.Items;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions.Discounts;
using Infrastructure.Data.SQLite.Pos.DB;
using Infrastructure.Data.SQLite.Pos.Items;
using Microsoft.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Infrastructure.Data.SQLite.Pos.Transactions
{
    internal class SaleLineProvider : DataProvider
    {
        #region Constructor

        public SaleLineProvider()
            : base()
        {
        }

        #endregion

        private const string TableName = "TRANSACTIONLINE";

        /// <summary>
        /// Rebuilds one SaleLine from the current reader row. Numeric columns go through
        /// Convert.ToDecimal so REAL values come back as decimals, and every Money is built from
        /// the row's single CURRENCYCODE.
        /// </summary>
        private static SaleLine SaleLinePopulator(IDataReader dr)
        {
            var currencyCode = (string)dr["CURRENCYCODE"];
            var netPrice = Convert.ToDecimal(dr["NETPRICE"]);
            var price = Convert.ToDecimal(dr["PRICE"]);
            var discountAmount = Convert.ToDecimal(dr["DISCOUNTAMOUNT"]);
            var discountPercent = Convert.ToDecimal(dr["DISCOUNTPERCENT"]);
            var manualDiscountAmount = Convert.ToDecimal(dr["MANUALDISCOUNTAMOUNT"]);
            var manualDiscountPercent = Convert.ToDecimal(dr["MANUALDISCOUNTPERCENT"]);
            var description = ((string)dr["DESCRIPTION"]);

            var currency = new Currency(currencyCode);

            Discount manualDiscount;

            // A non-zero percentage wins over an amount. For example, percent 10 and amount 5 give
            // a Percentage discount of 10 with amount 0. When both are zero, a zero Manual
            // discount is still created, so ManualDiscount is always set and Save can read it.
            if (manualDiscountPercent != 0)
                manualDiscount = new Discount(currency, 0, manualDiscountPercent, DiscountEntryType.Percentage);
            else if (manualDiscountAmount != 0)
                manualDiscount = new Discount(currency, manualDiscountAmount, 0, DiscountEntryType.Manual);
            else
                manualDiscount = new Discount(currency, 0, 0, DiscountEntryType.Manual);

            // The flag columns hold integers, and only exactly 1 maps to true, matching the 1/0
            // that Save writes. The stored line discount is always rebuilt with the Line entry
            // type.
            var saleLine = new SaleLine(dr.GetInt32(dr.GetOrdinal("LINENO")),
                                         new Money(netPrice, currencyCode),
                                         new Money(price, currencyCode),
                                         Convert.ToDecimal(dr["QUANTITY"]),
                                         new Money(Convert.ToDecimal(dr["NETAMOUNT"]), currencyCode),
                                         new Money(Convert.ToDecimal(dr["GROSSAMOUNT"]), currencyCode),
                                         new Money(Convert.ToDecimal(dr["TAXAMOUNT"]), currencyCode),
                                         dr.GetInt32(dr.GetOrdinal("PRICEOVERRIDDEN")) == 1,
                                         dr.GetInt32(dr.GetOrdinal("ISVOIDED")) == 1,
                                         new Discount(currency, discountAmount, discountPercent, DiscountEntryType.Line),
                                         manualDiscount);
            // ITEMTYPE holds the integer value of ItemType. Only RetailItem (0) builds an item
            // here; any other value falls through without assigning one.
            var itemType = dr.GetInt32(dr.GetOrdinal("ITEMTYPE"));
            saleLine.Id = (string)dr["ID"];
            switch (itemType)
            {
                case (int)ItemType.RetailItem:
                    {
                        var retailItem = new RetailItem((string)dr["NUMBER"]);
                        retailItem.Barcode = new Barcode();
                        retailItem.Barcode.Id = (string)dr["BARCODE"];
                        // An empty VARIANTCODE means no variant, mirroring the "" that Save
                        // writes. The variant created here carries only the code, and LoadVariants
                        // later swaps in the loaded registration.
                        if (((string)dr["VARIANTCODE"]) != "")
                            retailItem.SelectedVariant = new VariantRegistration(((string)dr["VARIANTCODE"]));
                        retailItem.TaxGroupId = ((string)dr["TAXPRODUCTCODE"]);

                        saleLine.Item = retailItem;
                        saleLine.Item.Description = description;

                        break;
                    }
                default:
                    break;
            }

            // An empty UOMID means no unit of measure. Otherwise a unit is built from the id with
            // an empty second argument, since only the id is stored.
            if (((string)dr["UOMID"]) != "")
                saleLine.Item.UnitOfMeasure = new UnitOfMeasure(((string)dr["UOMID"]), string.Empty);

            saleLine.OriginalTransactionLineNo = dr.GetInt32(dr.GetOrdinal("ORIGINALTRANSACTIONLINENO"));
            saleLine.IsReturnLine = dr.GetInt32(dr.GetOrdinal("ISRETURNLINE")) == 1;
            return saleLine;
        }

        /// <summary>
        /// Discount rows are keyed by line id, and those ids are only available from the line rows.
        /// That is why the lines are read and their discounts deleted before the line rows
        /// themselves are removed.
        /// </summary>
        public void DeleteLines(Connection connection, string transactionID, TransactionRepository.SavedTransactionType transactionType)
        {
            var discountProvider = new AutomaticDiscountProvider();
            GetLines(connection, transactionID, transactionType).ForEach(line => discountProvider.DeleteLines(connection, line.Id, transactionType));


            var stmt = new Statement(TableName, Statement.StatementType.Delete);
            stmt.AddCondition("TRANSACTIONID", transactionID, SqliteType.Text, Statement.ConditionType.Equals);
            stmt.AddCondition("TRANSACTIONTYPE", (int)transactionType, SqliteType.Integer, Statement.ConditionType.Equals);

            using (var command = stmt.CreateCommand(connection))
                command.ExecuteNonQuery();
        }

        public List<SaleLine> GetLines(Connection connection, string transactionID, TransactionRepository.SavedTransactionType transactionType)
        {
            // Both filters are bound as typed parameters. The transaction type is passed as its
            // enum integer value, the same value Save writes.
            using (var command = connection.CreateCommand(@"SELECT * FROM TRANSACTIONLINE WHERE TRANSACTIONID = @TRANSACTIONID AND TRANSACTIONTYPE = @TRANSACTIONTYPE"))
            {
                var transactionIdParameter = new SqliteParameter("@TRANSACTIONID", SqliteType.Text);
                var saleTypeParameter = new SqliteParameter("@TRANSACTIONTYPE", SqliteType.Integer);

                transactionIdParameter.Value = transactionID;
                saleTypeParameter.Value = (int)transactionType;

                command.Parameters.Add(transactionIdParameter);
                command.Parameters.Add(saleTypeParameter);

                // The base GetList runs the command and maps each row with SaleLinePopulator.
                // Discounts and variants are loaded afterwards, one query set per line.
                var lines = GetList<SaleLine>(connection, command, SaleLinePopulator);
                var discountProvider = new AutomaticDiscountProvider();
                var variantProvider = new VariantProvider();

                foreach (var line in lines)
                {
                    // Discounts are looked up with the line's currency, which comes from the
                    // CURRENCYCODE column through NetAmount.
                    var discounts = discountProvider.GetDiscounts(connection, line.Id, line.NetAmount.Currency.Id, transactionType);
                    line.Discounts.AddRange(discounts);
                    LoadVariants(connection, variantProvider, line);
                }

                return lines;
            }
        }

        /// <summary>
        /// Issues only inserts: first the line row, then one row per entry in the line's Discounts.
        /// </summary>
        public void Save(IConnection connection, RetailTransaction transaction, SaleLine saleLine, TransactionRepository.SavedTransactionType transactionType)
        {
            var stmt = new Statement(TableName, Statement.StatementType.Insert);
            stmt.AddField("TRANSACTIONID", transaction.Id);
            stmt.AddField("ID", saleLine.Id);
            stmt.AddField("LINENO", saleLine.LineNumber, SqliteType.Integer);
            stmt.AddField("NUMBER", saleLine.Item.Id);

            // Only retail items write ITEMTYPE and DESCRIPTION. Other items get empty strings for
            // the barcode, variant and tax code columns.
            if (saleLine.Item is RetailItem)
            {
                var retailProduct = saleLine.Item;

                stmt.AddField("ITEMTYPE", (int)ItemType.RetailItem, SqliteType.Integer);
                stmt.AddField("BARCODE", retailProduct.Barcode?.Id ?? "");
                stmt.AddField("VARIANTCODE", retailProduct.SelectedVariant?.Id ?? "");
                stmt.AddField("TAXPRODUCTCODE", retailProduct.TaxGroupId ?? "");
                stmt.AddField("DESCRIPTION", retailProduct.Description ?? "");
            }
            else
            {
                stmt.AddField("BARCODE", "");
                stmt.AddField("VARIANTCODE", "");
                stmt.AddField("TAXPRODUCTCODE", "");
            }

            // The currency is taken from the terminal's store, not from the line's own Money
            // values. GetLines then rebuilds every amount of the line in this currency.
            stmt.AddField("CURRENCYCODE", transaction.Terminal.Store.Currency.Id);
            stmt.AddField("UOMID", saleLine.Item.UnitOfMeasure?.Id ?? "");
            stmt.AddField("NETPRICE", saleLine.UnitPrice.Value, SqliteType.Real);
            stmt.AddField("PRICE", saleLine.UnitPriceWithTax.Value, SqliteType.Real);
            stmt.AddField("QUANTITY", saleLine.Quantity, SqliteType.Real);
            // LineDiscount and ManualDiscount are dereferenced without null checks. Lines loaded
            // by GetLines always have both set by the populator.
            stmt.AddField("DISCOUNTAMOUNT", saleLine.LineDiscount.Amount.Value, SqliteType.Real);
            stmt.AddField("DISCOUNTPERCENT", saleLine.LineDiscount.Percentage, SqliteType.Real);
            stmt.AddField("NETAMOUNT", saleLine.NetAmount.Value, SqliteType.Real);
            stmt.AddField("TAXAMOUNT", saleLine.TaxAmount.Value, SqliteType.Real);
            // Booleans are stored as 1 or 0, so the populator's == 1 test reads them back.
            stmt.AddField("PRICEOVERRIDDEN", saleLine.PriceOverridden == true ? 1 : 0, SqliteType.Integer);
            stmt.AddField("ISVOIDED", (saleLine.Voided == true) ? 1 : 0, SqliteType.Integer);
            stmt.AddField("ISRETURNLINE", (saleLine.IsReturnLine == true) ? 1 : 0, SqliteType.Integer);
            stmt.AddField("GROSSAMOUNT", saleLine.GrossAmount.Value, SqliteType.Real);
            stmt.AddField("MANUALDISCOUNTAMOUNT", saleLine.ManualDiscount.Amount.Value, SqliteType.Real);
            stmt.AddField("MANUALDISCOUNTPERCENT", saleLine.ManualDiscount.Percentage, SqliteType.Real);
            stmt.AddField("TRANSACTIONTYPE", (int)transactionType, SqliteType.Integer);
            stmt.AddField("ORIGINALTRANSACTIONLINENO", saleLine.OriginalTransactionLineNo, SqliteType.Integer);

            Save(connection, stmt);

            var automaticDiscountRepository = new AutomaticDiscountProvider();

            // The counter starts at 1, so three discounts are saved with sequence numbers 1, 2 and
            // 3 in the order of the Discounts list.
            var discountLineCount = 0;
            foreach (var discountLine in saleLine.Discounts)
            {
                discountLineCount++;
                automaticDiscountRepository.Save(connection, saleLine, discountLine, discountLineCount, transactionType);
            }
        }

        /// <summary>
        /// Loads all variants of a retail item and, when one has the same id as the selected
        /// variant, replaces the selected variant with that loaded instance. If no loaded variant
        /// matches, the existing selection is left as it was; non-retail lines are skipped.
        /// </summary>
        private static void LoadVariants(Connection connection, VariantProvider variantProvider, SaleLine line)
        {
            if (line.Item is RetailItem retailItem)
            {
                var variants = variantProvider.GetItemVariants(connection, retailItem.Id);
                retailItem.Variants = variants;
                var selectedVariant = variants.FirstOrDefault(x => x.Id == retailItem.SelectedVariant?.Id);
                if (selectedVariant != null)
                    retailItem.SelectedVariant = selectedVariant;
            }
        }

        /// <summary>
        /// These values are written to ITEMTYPE as integers starting at RetailItem = 0. Reordering
        /// them would change how saved rows are read back.
        /// </summary>
        public enum ItemType
        {
            RetailItem,
            Product,
            Recipie,
            Deal
        }
    }
}
