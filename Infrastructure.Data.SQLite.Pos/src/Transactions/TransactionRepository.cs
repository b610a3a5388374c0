/*
 * Stores and restores point-of-sale transactions in the local SQLite database, and answers the
 * price, tax and discount lookups that the transaction calculators make. Saved sales belong to one
 * of three sets, Unfinished, Offline and Journal, and each method passes its set to
 * TransactionProvider. OfflineTransactionProvider adds offline data such as the email address and
 * its sent flag. Many methods take an optional service context: with one they use its connection
 * and leave it open, and without one they open their own connection and dispose it. Journal loads
 * and GetOffLineTransaction pass each loaded sale through RecoverRetailTransaction, which
 * reattaches calculators and swaps stored references for full objects fetched by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Data.SQLite.Pos.Currencies;
using Infrastructure.Data.SQLite.Pos.DB;
using Infrastructure.Data.SQLite.Pos.Items;
using Infrastructure.Data.SQLite.Pos.TenderTypes;
using Infrastructure.Data.SQLite.Pos.Terminals;
using Infrastructure.Data.SQLite.Pos.Users;
using Microsoft.Data.Sqlite;
using MelriVik.Omni.Domain.DataModel.Base;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using MelriVik.Omni.Domain.DataModel.Pos.Items;
using MelriVik.Omni.Domain.DataModel.Pos.Payments;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions.Calculators.Price;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions.Calculators.Tax;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions.Discounts;
using MelriVik.Omni.Domain.Services.Pos;
using MelriVik.Omni.Domain.Services.Pos.Calculation;
using MelriVik.Omni.Domain.Services.Pos.Calculation.Interfaces;
using MelriVik.Omni.Domain.Services.Pos.Transactions;
using MelriVik.Omni.Domain.Services.Pos.Transactions.Calculators;

namespace Infrastructure.Data.SQLite.Pos.Transactions
{
    /// <summary>
    /// Implementing the tax, price and discount calculator repository interfaces lets
    /// RecoverRetailTransaction hand this same instance to every calculator it creates.
    /// </summary>
    public class TransactionRepository : ILocalTransactionRepository, ITransactionRepository, ICalcTaxRepository, ICalcPriceRepository, ICalcDiscountRepository
    {
        /// <summary>
        /// Passed to DeleteOlderThan before every journal save, so old journal entries are pruned
        /// each time a new one is written.
        /// </summary>
        private static readonly int daysToKeepJournal = 30;

        /// <summary>
        /// Selects which saved-transaction set a TransactionProvider call reads or writes. One sale
        /// can sit in more than one set, as MarkOffLineTransactionAsPosted shows by touching both
        /// the Offline and Journal copies.
        /// </summary>
        public enum SavedTransactionType
        {
            Unfinished,
            Offline,
            Journal
        }

        /// <summary>
        /// Reads the whole tax table. GetTaxSetup turns each row into one dictionary entry.
        /// </summary>
        private static readonly string getTaxSetupCommandText = "Select * From TAXSETUP";
        /// <summary>
        /// Opens a connection for this call only and delegates to PriceProvider. Any failure,
        /// including one from opening the connection, is rethrown as POSSQLException with
        /// GetItemPriceError and the caught exception.
        /// </summary>
        public decimal GetItemPrice(string storeId, string itemId, string variantId, string uomId, string customerDiscountGroup, string loyaltySchemeCode)
        {
            try
            {
                using (var connection = new Connection())
                {
                    PriceProvider priceProvider = new PriceProvider();
                    return priceProvider.GetItemPrice(connection, storeId, itemId, variantId, uomId, customerDiscountGroup, loyaltySchemeCode);
                }
            }
            catch (Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.GetItemPriceError, ex);
            }
        }

        /// <summary>
        /// The unit price comes from GetItemPrice with an empty customer discount group and an
        /// empty loyalty scheme code, and it is flagged as including VAT.
        /// </summary>
        public ReplPrice PriceGetByCodes(string storeId, int salesType, string itemId, string curId, string varId, string uomId, DateTime dateValid)
        {
            return new ReplPrice()
            {
                UnitPrice = GetItemPrice(storeId, itemId, varId, uomId, "", ""),
                PriceInclVat = true
            };
        }

        /// <summary>
        /// The key joins the two codes with a semicolon, so busCode "A" and vatCode "X" look up
        /// "A;X". The whole tax table is read again on every call. A missing pair throws
        /// KeyNotFoundException, and Convert.ToDecimal parses the stored text using the current
        /// culture.
        /// </summary>
        public decimal VATGet(string busCode, string vatCode)
        {
            return Convert.ToDecimal(GetTaxSetup()[busCode + ";" + vatCode]);
        }

        /// <summary>
        /// Maps each "business group;product group" key to its TAXPERCENT value, kept as text. An
        /// empty table gives an empty dictionary. This uses a SqliteHelper connection instead of
        /// the Connection class.
        /// </summary>
        public Dictionary<string, string> GetTaxSetup()
        {
            var ret = new Dictionary<string, string>();
            try
            {
                SqliteConnection dbConnection = SqliteHelper.DatabaseConnection();
                var command = new SqliteCommand(getTaxSetupCommandText, dbConnection);
                SqliteDataReader theReader = command.ExecuteReader();
                string busTaxGroup = "";
                string prodTaxGroup = "";
                string taxPercent = "";
                while (theReader.Read())
                {
                    busTaxGroup = theReader["BUSINESSTAXGROUP"].ToString();
                    prodTaxGroup = theReader["PRODUCTTAXGROUP"].ToString();
                    taxPercent = theReader["TAXPERCENT"].ToString();

                    // Dictionary.Add throws ArgumentException if a business/product group pair
                    // appears twice. The catch below rethrows that as POSSQLException with
                    // GetTaxSetupError.
                    ret.Add(busTaxGroup + ";" + prodTaxGroup, taxPercent);
                }
                // The reader is closed and the command disposed before the connection is closed.
                theReader.Close();
                command.Dispose();

                SqliteHelper.CloseDBConnection(dbConnection);

                return ret;
            }
            catch (Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.GetTaxSetupError, ex);
            }
        }

        /// <summary>
        /// Always returns an empty list, so discount calculation finds no store discounts here.
        /// </summary>
        public List<ReplDiscount> DiscountsGetByStore(string storeid, string itemid)
        {
            return new List<ReplDiscount>();
        }

        /// <summary>
        /// Returns null for every offer id, so callers must cope with no validation.
        /// </summary>
        public ReplDiscountValidation GetDiscountValidationByOfferId(string offerId)
        {
            return null;
        }

        public void SaveUnfinishedTransaction(RetailTransaction transaction)
        {
            // A posted sale no longer counts as unfinished, so nothing is written.
            if (transaction.Posted)
            {
                return;
            }
            var transactionProvider = new TransactionProvider();
            using (Connection connection = new Connection())
            {
                // A sale saved before is replaced with its lines, which keep their keys.
                transactionProvider.Delete(connection, transaction.Id, true, TransactionRepository.SavedTransactionType.Unfinished);
                transactionProvider.Save(connection, transaction, true, TransactionRepository.SavedTransactionType.Unfinished, null, true);
            }
        }

        public void DeleteUnfinishedTransaction(string id, ILocalServiceContext context = null)
        {
            var transactionProvider = new TransactionProvider();
            // The cast requires any context passed in to be a ServiceContext; any other
            // implementation throws InvalidCastException.
            Connection connection = context == null ? new Connection() : ((ServiceContext)context).Connection;
            transactionProvider.Delete(connection, id, true, TransactionRepository.SavedTransactionType.Unfinished);

            // Only a connection this method opened is disposed. A context's connection belongs to
            // the caller, who may run further calls on it.
            if (context == null)
            {
                connection.Dispose();
            }
        }
        /// <summary>
        /// The loaded sale is not passed through RecoverRetailTransaction, so its calculators and
        /// reference objects are whatever TransactionProvider rebuilt.
        /// </summary>
        public RetailTransaction GetFirstUnfinishedTransaction(ILocalServiceContext context = null)
        {
            var transactionProvider = new TransactionProvider();
            Connection connection = context == null ? new Connection() : ((ServiceContext)context).Connection;
            RetailTransaction transaction = transactionProvider.GetFirst(connection, true, TransactionRepository.SavedTransactionType.Unfinished);
            if (context == null)
            {
                connection.Dispose();
            }
            return transaction;
        }

        /// <summary>
        /// Only writes the transaction to the local offline store, on a connection opened and
        /// disposed here.
        /// </summary>
        public void PostOffLineTransaction(OffLineTransaction transaction)
        {

            var offlineTransactionProvider = new OfflineTransactionProvider();
            {
                using (Connection connection = new Connection())
                {
                    offlineTransactionProvider.Save(connection, transaction, true);
                }
            }
        }

        /// <summary>
        /// Updates the email on an existing offline record. If none exists for this id, it wraps
        /// the sale in a new OffLineTransaction that carries the email and saves that, so the
        /// address is never lost.
        /// </summary>
        public void UpdateTransactionEmail(RetailTransaction transaction, string email, ILocalServiceContext context = null)
        {
            var offlineTransactionProvider = new OfflineTransactionProvider();
            Connection connection = context == null ? new Connection() : ((ServiceContext)context).Connection;
            if (offlineTransactionProvider.Exists(connection, transaction.Id))
            {
                offlineTransactionProvider.UpdateEmail(connection, transaction.Id, email);
            }
            else
            {
                var offlineTransaction = new OffLineTransaction(transaction, true, false) { Email = email };
                offlineTransactionProvider.Save(connection, offlineTransaction, true);
            }
            if (context == null)
            {
                connection.Dispose();
            }
        }

        public void MarkOffLineTransactionEmailAsSent(string transactionID, ILocalServiceContext context = null)
        {
            var offlineTransactionProvider = new OfflineTransactionProvider();
            Connection connection = context == null ? new Connection() : ((ServiceContext)context).Connection;
            offlineTransactionProvider.MarkEmailAsSent(connection, transactionID);
            if (context == null)
            {
                connection.Dispose();
            }
        }

        /// <summary>
        /// The Offline copy is marked posted under the new id and number first. Then the Journal
        /// copy, still found by the old transactionID, is given the same new id and number, so both
        /// sets refer to the sale by the same id.
        /// </summary>
        public void MarkOffLineTransactionAsPosted(string transactionID, string newID, string newTransactionNumber, ILocalServiceContext context = null)
        {
            var transactionProvider = new TransactionProvider();
            Connection connection = context == null ? new Connection() : ((ServiceContext)context).Connection;

            transactionProvider.MarkAsPosted(connection, transactionID, newID, newTransactionNumber, SavedTransactionType.Offline);
            // Finish by updating the journal entry to show the new id
            transactionProvider.UpdateTransactionId(connection, transactionID, newID, newTransactionNumber, SavedTransactionType.Journal);

            if (context == null)
            {
                connection.Dispose();
            }
        }

        /// <summary>
        /// Counts only the Offline set.
        /// </summary>
        public long GetOffLineTransactonCount(ILocalServiceContext context = null)
        {
            var transactionProvider = new TransactionProvider();
            Connection connection = context == null ? new Connection() : ((ServiceContext)context).Connection;
            long count = transactionProvider.Count(connection, TransactionRepository.SavedTransactionType.Offline);
            if (context == null)
            {
                connection.Dispose();
            }
            return count;
        }

        /// <summary>
        /// Unlike the overload that takes a transaction, this updates by id alone and never creates
        /// an offline record when none exists.
        /// </summary>
        public void UpdateTransactionEmail(string transactionID, string email, ILocalServiceContext context = null)
        {
            var offlineTransactionProvider = new OfflineTransactionProvider();
            Connection connection = context == null ? new Connection() : ((ServiceContext)context).Connection;
            offlineTransactionProvider.UpdateEmail(connection, transactionID, email);
            if (context == null)
            {
                connection.Dispose();
            }
        }

        /// <summary>
        /// The first Offline sale is read and then wrapped with its offline data on the same
        /// connection. It is not recovered, so its calculators are not reattached here.
        /// </summary>
        public OffLineTransaction GetFirstOffLineTransaction(bool recursive, ILocalServiceContext context = null)
        {
            var transactionProvider = new TransactionProvider();
            Connection connection = context == null ? new Connection() : ((ServiceContext)context).Connection;

            RetailTransaction transaction = transactionProvider.GetFirst(connection, recursive, SavedTransactionType.Offline);
            var offlineTransactionProvider = new OfflineTransactionProvider();
            OffLineTransaction offLineTransaction = offlineTransactionProvider.Get(connection, transaction);
            if (context == null)
            {
                connection.Dispose();
            }
            return offLineTransaction;
        }

        /// <summary>
        /// Returns null early, disposing a self-opened connection, when no Offline sale has this
        /// id. Otherwise the sale is recovered before it is wrapped, so the OffLineTransaction
        /// holds a sale with calculators and full reference data.
        /// </summary>
        public OffLineTransaction GetOffLineTransaction(string id, ILocalServiceContext context = null)
        {
            var transactionProvider = new TransactionProvider();
            Connection connection = context == null ? new Connection() : ((ServiceContext)context).Connection;
            RetailTransaction transaction = transactionProvider.GetById(connection, true, id, SavedTransactionType.Offline);
            if (transaction == null)
            {
                if (context == null)
                {
                    connection.Dispose();
                }
                return null;
            }
            RecoverRetailTransaction(transaction);
            var offlineTransactionProvider = new OfflineTransactionProvider();
            OffLineTransaction offLineTransaction = offlineTransactionProvider.Get(connection, transaction);
            if (context == null)
            {
                connection.Dispose();
            }
            return offLineTransaction;
        }

        /// <summary>
        /// Every sale is wrapped on the one connection, in the order TransactionProvider returns
        /// them. None is recovered.
        /// </summary>
        public List<OffLineTransaction> GetOffLineTransactions(bool recursive, ILocalServiceContext context = null)
        {
            var offLineTransactions = new List<OffLineTransaction>();
            var transactionProvider = new TransactionProvider();
            Connection connection = context == null ? new Connection() : ((ServiceContext)context).Connection;

            List<RetailTransaction> transactions = transactionProvider.Get(connection, recursive, SavedTransactionType.Offline);
            var offlineTransactionProvider = new OfflineTransactionProvider();
            foreach (RetailTransaction transaction in transactions)
            {
                offLineTransactions.Add(offlineTransactionProvider.Get(connection, transaction));
            }
            if (context == null)
            {
                connection.Dispose();
            }
            return offLineTransactions;
        }

        public void DeleteOffLineTransaction(string id, bool recursive, ILocalServiceContext context = null)
        {
            var transactionProvider = new TransactionProvider();
            Connection connection = context == null ? new Connection() : ((ServiceContext)context).Connection;
            transactionProvider.Delete(connection, id, recursive, SavedTransactionType.Offline);
            if (context == null)
            {
                connection.Dispose();
            }
        }

        /// <summary>
        /// Pruning runs before the save, so entries past daysToKeepJournal are gone while the new
        /// entry is kept. Both steps share one connection.
        /// </summary>
        public void SaveTransactionToJournal(RetailTransaction transaction)
        {
            var transactionProvider = new TransactionProvider();
            using (Connection connection = new Connection())
            {
                transactionProvider.DeleteOlderThan(connection, daysToKeepJournal, true, SavedTransactionType.Journal);
                transactionProvider.Save(connection, transaction, true, SavedTransactionType.Journal, null, false);
            }
        }

        /// <summary>
        /// Loads with recursive set to false, then recovers each sale in place before returning the
        /// list.
        /// </summary>
        public List<RetailTransaction> LoadTransactionsFromJournal()
        {
            var transactionProvider = new TransactionProvider();
            using (Connection connection = new Connection())
            {
                var transactions = transactionProvider.Get(connection, false, SavedTransactionType.Journal);
                foreach (RetailTransaction transaction in transactions)
                {
                    RecoverRetailTransaction(transaction);
                }
                return transactions;
            }
        }

        /// <summary>
        /// A missing id gives null from GetById. RecoverRetailTransaction returns at once on null,
        /// so this method then returns null.
        /// </summary>
        public RetailTransaction LoadTransactionFromJournal(string id)
        {
            var transactionProvider = new TransactionProvider();
            using (Connection connection = new Connection())
            {
                RetailTransaction transaction = transactionProvider.GetById(connection, true, id, SavedTransactionType.Journal);
                RecoverRetailTransaction(transaction);
                return transaction;
            }
        }

        /// <summary>
        /// Order matters. The terminal must be rebuilt first, because its store supplies the
        /// currency that every header and sale-line amount is then set to, and the tender exchange
        /// rates are taken against that currency.
        /// </summary>
        public void RecoverRetailTransaction(RetailTransaction transaction)
        {
            if (transaction == null)
            {
                return;
            }
            TerminalRepository terminalRepository = new TerminalRepository();
            UserRepository userRepository = new UserRepository();
            CurrencyRepository currencyRepository = new CurrencyRepository();
            TenderTypeRepository tenderRepository = new TenderTypeRepository();
            ItemRepository itemRepository = new ItemRepository();

            // Create calculators and recover transient fields
            transaction.PriceCalculator = new DefaultPriceCalculator(this);
            transaction.TaxCalculator = new VATTaxCalculator(this);
            // This instance serves as every repository the Calculation constructor takes.
            transaction.TransactionCalculator = new Calculation(this, this, this);
            // Get rest of terminal info
            Terminal terminal = terminalRepository.GetTerminal(transaction.Terminal.Id);
            // The full terminal is fetched by id. The saved store and staff are then carried over
            // onto it, so their ids survive the swap and can be used to re-read them below.
            terminal.Store = transaction.Terminal.Store;
            terminal.Staff = transaction.Terminal.Staff;
            transaction.Terminal = terminal;
            transaction.Terminal.Staff = userRepository.GetUser(transaction.Terminal.Staff.Id);
            // The store is re-read by id, and then its currency is re-read by the saved currency
            // id, before any amount takes that currency.
            transaction.Terminal.Store = terminalRepository.GetStore(transaction.Terminal.Store.Id);
            transaction.Terminal.Store.Currency = currencyRepository.GetCurrency(transaction.Terminal.Store.Currency.Id);

            // Transaction header
            transaction.PaymentAmount.Currency = transaction.Terminal.Store.Currency;
            // Every header amount is given the same store currency object.
            transaction.BalanceAmount.Currency = transaction.Terminal.Store.Currency;
            transaction.GrossAmount.Currency = transaction.Terminal.Store.Currency;
            transaction.NetAmount.Currency = transaction.Terminal.Store.Currency;
            transaction.TaxAmount.Currency = transaction.Terminal.Store.Currency;
            transaction.IncomeExpenseAmount.Currency = transaction.Terminal.Store.Currency;
            transaction.TotalDiscount.Currency = transaction.Terminal.Store.Currency;
            transaction.ManualDiscount.Amount.Currency = transaction.Terminal.Store.Currency;

            // Sale Lines
            foreach (SaleLine transactionSaleLine in transaction.SaleLines)
            {
                transactionSaleLine.PriceCalculator = new DefaultPriceCalculator(this);
                // The item is fetched again by its id and unit of measure. If the fetched item has
                // no selected variant but has variants, the one matching the saved line's variant
                // id is picked: saved "V2" among [V1, V2] gives V2. If nothing matches, or the
                // saved line had no variant, FirstOrDefault leaves it null.
                RetailItem retailItem = itemRepository.GetRetailItemById(transactionSaleLine.Item.Id, transactionSaleLine.Item.UnitOfMeasure.Id);
                if (retailItem.SelectedVariant == null)
                {
                    if (retailItem.Variants?.Count > 0)
                    {
                        // Select the variant that was saved with the line
                        retailItem.SelectedVariant = retailItem.Variants.FirstOrDefault(x => x.Id == transactionSaleLine.Item.SelectedVariant?.Id);
                    }
                }
                // The saved item is replaced only after the lookup above, which still reads the
                // saved item's ids and variant.
                transactionSaleLine.Item = retailItem;
                transactionSaleLine.UnitPrice.Currency = transaction.Terminal.Store.Currency;
                transactionSaleLine.UnitPriceWithTax.Currency = transaction.Terminal.Store.Currency;
                transactionSaleLine.GrossAmount.Currency = transaction.Terminal.Store.Currency;
                transactionSaleLine.NetAmount.Currency = transaction.Terminal.Store.Currency;
                transactionSaleLine.TaxAmount.Currency = transaction.Terminal.Store.Currency;
                transactionSaleLine.LineDiscount.Amount.Currency = transaction.Terminal.Store.Currency;
                transactionSaleLine.ManualDiscount.Amount.Currency = transaction.Terminal.Store.Currency;
                foreach (DiscountLine lineDiscountLine in transactionSaleLine.Discounts)
                {
                    lineDiscountLine.Amount.Currency = transaction.Terminal.Store.Currency;
                }
                transactionSaleLine.Dirty = true; // Need to recalc any totals
            }

            // Income Expense Lines
            foreach (IncomeExpenseLine incomeExpenseLine in transaction.IncomeExpenseLines)
            {
                // Income and expense lines keep their own currency, re-read by id, rather than
                // taking the store currency.
                incomeExpenseLine.Amount.Currency = currencyRepository.GetCurrency(incomeExpenseLine.Amount.Currency.Id);
            }

            // Tenders
            foreach (PaymentLine tenderLine in transaction.TenderLines)
            {
                // The tender type is fetched for this store. The payment currency is re-read by
                // id, and the exchange rate runs from that currency to the store currency set
                // earlier.
                tenderLine.Payment.TenderType = tenderRepository.GetTenderById(tenderLine.Payment.TenderType.Id, transaction.Terminal.Store.Id, true);
                tenderLine.Payment.Amount.Currency = currencyRepository.GetCurrency(tenderLine.Payment.Amount.Currency.Id);
                tenderLine.Payment.CurrencyExchRate = currencyRepository.GetCurrencyExchRate(tenderLine.Payment.Amount.Currency.Id, transaction.Terminal.Store.Currency.Id);
            }
        }
    }
}
