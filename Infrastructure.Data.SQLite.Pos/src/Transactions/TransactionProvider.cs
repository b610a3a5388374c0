/*
 * Maps retail transaction headers to and from the TRANSACTIONS table of a local SQLite store,
 * tagging and filtering each row by a saved transaction type. Reads go through
 * TransactionPopulator, which rebuilds a RetailTransaction from one row, including its discount,
 * customer, terminal, store, staff, currency and loyalty card. The recursive flag then pulls sale,
 * income/expense and tender lines from their own providers. Save and the two ID-changing methods
 * open a database transaction on a plain Connection and commit only after the header and every
 * affected line table are written.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Infrastructure.Data.SQLite.Pos.Currencies;
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using MelriVik.Omni.Domain.DataModel.Loyalty.Members.SpecialCase;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions.Discounts;
using MelriVik.Omni.Domain.Services.Pos.Currencies;
using Microsoft.Data.Sqlite;

namespace Infrastructure.Data.SQLite.Pos.Transactions
{

    /// <summary>
    /// Uses the shared helpers GetList, Save, Count and ExecuteNonQuery from DataProvider and holds
    /// no instance state, only the table name constant.
    /// </summary>
    internal class TransactionProvider : DataProvider
    {
        private const string TableName = "TRANSACTIONS";

        public TransactionProvider()
        {
        }

        /// <summary>
        /// Builds one RetailTransaction from the current reader row by reading columns by name, so
        /// it depends on the SELECT * queries below returning the full TRANSACTIONS schema. Text
        /// columns are cast directly to string, so a NULL in any of them throws an
        /// InvalidCastException instead of giving an empty value.
        /// </summary>
        private static RetailTransaction TransactionPopulator(IDataReader dr)
        {
            Discount discount;
            RetailTransaction retailTransaction;
            // A manual total discount is taken from the row when either the percentage or the
            // amount is non-zero. For example, percent 10 with amount 0 keeps 10 percent and the
            // stored entry type, while 0 and 0 falls to the else branch.
            if (
                Convert.ToDecimal(dr["MANUALTOTALDISCPERCENT"]) != decimal.Zero ||
                Convert.ToDecimal(dr["MANUALTOTALDISCAMOUNT"]) != decimal.Zero)
            {
                discount = new Discount(null, Convert.ToDecimal(dr["MANUALTOTALDISCAMOUNT"]),
                    Convert.ToDecimal(dr["MANUALTOTALDISCPERCENT"]),
                    (DiscountEntryType)dr.GetInt32(dr.GetOrdinal("MANUALTOTALDISCTYPE")));
            }
            else
            {
                // With no manual discount, a zero Discount of type AMOUNT is built, so the
                // transaction is always given a discount object.
                discount = new Discount(null, decimal.Zero, decimal.Zero, DiscountEntryType.AMOUNT);
            }
            // Every Money value below uses this single row currency code, so all amounts of one
            // header share a currency.
            var customerID = (string)dr["CUSTOMERID"];
            var currencyCode = (string)dr["CURRENCYCODE"];

            Customer customer = null;
            // Save writes an empty CUSTOMERID when the transaction has no customer, so an empty
            // value here leaves Customer null. CUSTDISCGROUP is read back into TaxGroup, matching
            // what Save writes from it.
            if (customerID != string.Empty)
            {
                customer = new Customer(customerID);
                customer.TaxGroup = (string)dr["CUSTDISCGROUP"];
            }
            // Argument order must match the RetailTransaction constructor: discount, customer,
            // then net, gross, income/expense, balance, head discount, total discount, payment and
            // tax amounts, then item count and sale line count.
            retailTransaction = new RetailTransaction(discount, customer,
                new Money(Convert.ToDecimal(dr["NETAMOUNT"]), currencyCode),
                new Money(Convert.ToDecimal(dr["GROSSAMOUNT"]), currencyCode),
                new Money(Convert.ToDecimal(dr["INCOMEEXPENSEAMOUNT"]), currencyCode),
                new Money(Convert.ToDecimal(dr["BALANCEAMOUNT"]), currencyCode),
                new Money(Convert.ToDecimal(dr["HEADDISCOUNTAMOUNT"]), currencyCode),
                new Money(Convert.ToDecimal(dr["TOTALDISCOUNTAMOUNT"]), currencyCode),
                new Money(Convert.ToDecimal(dr["PAYMENTAMOUNT"]), currencyCode),
                new Money(Convert.ToDecimal(dr["TAXAMOUNT"]), currencyCode), dr.GetInt32(dr.GetOrdinal("NUMBEROFITEMS")),
                dr.GetInt32(dr.GetOrdinal("NUMBEROFSALELINES")));
            retailTransaction.Id = (string)dr["ID"];
            retailTransaction.TransactionNumber = (string)dr["TRANSACTIONNO"];
            // Convert.ToBoolean turns the stored 0/1 integer into false/true. The ISVOIDED check
            // further down instead treats only the value 1 as voided.
            retailTransaction.OfflinePosted = Convert.ToBoolean(dr["OFFLINEPOSTED"]);
            retailTransaction.RefundedReceiptNo = (string)dr["REFUNDEDRECEIPTNO"];
            retailTransaction.RefundedFromStoreNo = (string)dr["REFUNDEDFROMSTORENO"];
            retailTransaction.RefundedFromTerminalNo = (string)dr["REFUNDEDFROMTERMINALNO"];
            retailTransaction.RefundedFromTransNo = (string)dr["REFUNDEDFROMTRANSNO"];
            // The chained assignment sets the transaction's Terminal and keeps a local reference,
            // so Store and Staff attach to that same object.
            Terminal terminal = retailTransaction.Terminal = new Terminal((string) dr["TERMINALID"]);
            terminal.Store = new Store((string)dr["STOREID"]);
            terminal.Staff = new Staff((string)dr["STAFFID"]);
            retailTransaction.ReceiptNumber = (string)dr["RECEIPTNO"];
            retailTransaction.Voided = dr.GetInt32(dr.GetOrdinal("ISVOIDED")) == 1;
            // A new CurrencyService and CurrencyRepository are created for every row read, so
            // loading many headers makes one GetCurrency call per row.
            terminal.Store.Currency = new CurrencyService(new CurrencyRepository()).GetCurrency(currencyCode);
            var beginDate = (string)dr["BEGINDATE"];
            // Save stores dates as invariant-culture text, and they are parsed here with the same
            // culture. Save writes DateTime.MinValue when a date is absent, which is non-empty
            // text, so such a row reads back as MinValue rather than as no date. Only an empty
            // column leaves the property unset.
            if (!string.IsNullOrEmpty(beginDate))
                retailTransaction.BeginDateTime = Convert.ToDateTime(beginDate, CultureInfo.InvariantCulture);
            // The beginDate variable is reused to hold the end date text.
            beginDate = (string)dr["ENDDATE"];
            if (!string.IsNullOrEmpty(beginDate))
                retailTransaction.EndDateTime = Convert.ToDateTime(beginDate, CultureInfo.InvariantCulture);
            // BUSINESSTAXCODE round-trips into the store's TaxGroupId, the same property Save
            // writes it from.
            terminal.Store.TaxGroupId = (string)dr["BUSINESSTAXCODE"];

            // The member card of the loyalty contact is sometimes saved, so read it back.
            var memberCardNo = (string)dr["MEMBERCARDNO"];
            // Only the card number is stored, so the contact is rebuilt as an UnknownMemberContact
            // holding that one card. Save later reads Cards[0], so this card is what a re-save
            // writes again.
            if (memberCardNo != string.Empty)
            {
                var unknownContact = new UnknownMemberContact("");
                unknownContact.Cards.Add(new Card(memberCardNo));
                retailTransaction.AddLoyaltyContact(unknownContact, false);
            }

            return retailTransaction;
        }

        /// <summary>
        /// Removes one header row matched on both ID and saved type. For offline transactions it
        /// then removes the matching offline record, and when recursive it removes the sale and
        /// tender lines stored under the same ID and type. Each step runs as its own command on the
        /// given connection, and no database transaction is opened here.
        /// </summary>
        public void Delete(Connection connection, string id, bool recursive,
            TransactionRepository.SavedTransactionType transactionType)
        {
            var statement = new Statement(TableName, Statement.StatementType.Delete);
            statement.AddCondition("ID", id, SqliteType.Text, Statement.ConditionType.Equals);
            statement.AddCondition("TRANSACTIONTYPE", (int)transactionType, SqliteType.Integer,
                Statement.ConditionType.Equals);
            using (var command = statement.CreateCommand(connection))
            {
                command.ExecuteNonQuery();
            }

            // The offline record is deleted by ID alone, whether or not recursive is set.
            if (transactionType == TransactionRepository.SavedTransactionType.Offline)
            {
                var transactionProvider = new OfflineTransactionProvider();
                transactionProvider.Delete(connection, id);
            }

            if (recursive)
            {
                var saleLineProvider = new SaleLineProvider();
                saleLineProvider.DeleteLines(connection, id, transactionType);
                var tenderLineProvider = new TenderLineProvider();
                tenderLineProvider.DeleteLines(connection, id, transactionType);
            }
        }

        /// <summary>
        /// Loads every header of the given type without lines, then deletes those whose EndDateTime
        /// is earlier than now minus days. For example, days 30 removes headers that ended more
        /// than 30 days before each comparison. A null EndDateTime makes the lifted comparison
        /// false, so those headers are kept.
        /// </summary>
        public void DeleteOlderThan(Connection connection, int days, bool recursive,
            TransactionRepository.SavedTransactionType transactionType)
        {
            var transactions = Get(connection, false, transactionType);
            var oldTransactions = transactions.Where(x => x.EndDateTime < DateTime.Now.AddDays(-days)).ToList();
            // Each old header goes through the same steps as Delete: header row, then the offline
            // record for the offline type, then sale and tender lines when recursive.
            foreach (var transaction in oldTransactions)
            {
                var statement = new Statement(TableName, Statement.StatementType.Delete);
                statement.AddCondition("ID", transaction.Id, SqliteType.Text, Statement.ConditionType.Equals);
                statement.AddCondition("TRANSACTIONTYPE", (int)transactionType, SqliteType.Integer,
                    Statement.ConditionType.Equals);
                ExecuteNonQuery(connection, statement);
                using (var command = statement.CreateCommand(connection))
                {
                    command.ExecuteNonQuery();
                }

                if (transactionType == TransactionRepository.SavedTransactionType.Offline)
                {
                    var transactionProvider = new OfflineTransactionProvider();
                    transactionProvider.Delete(connection, transaction.Id);
                }

                if (recursive)
                {
                    var saleLineProvider = new SaleLineProvider();
                    saleLineProvider.DeleteLines(connection, transaction.Id, transactionType);
                    var tenderLineProvider = new TenderLineProvider();
                    tenderLineProvider.DeleteLines(connection, transaction.Id, transactionType);
                }
            }
        }

        /// <summary>
        /// Returns all headers of one saved type in the order SQLite yields them, or an empty list
        /// when there are none. When recursive is set, each header then receives its sale,
        /// income/expense and tender lines, so N headers cost three further queries each.
        /// </summary>
        public List<RetailTransaction> Get(Connection connection, bool recursive,
            TransactionRepository.SavedTransactionType transactionType)
        {
            using (var command = connection.CreateCommand("SELECT * FROM TRANSACTIONS WHERE TRANSACTIONTYPE = @TRANSACTIONTYPE"))
            {
                // The type is bound as an integer parameter rather than formatted into the SQL
                // text.
                var transactionTypeParam = new SqliteParameter("@TRANSACTIONTYPE", SqliteType.Integer)
                {
                    Value = (int)transactionType
                };
                command.Parameters.Add(transactionTypeParam);
                // GetList runs the command and calls TransactionPopulator once per returned row.
                List<RetailTransaction> transactionList = GetList<RetailTransaction>(connection, command, TransactionPopulator);
                if (recursive && transactionList.Count > 0)
                {
                    foreach (RetailTransaction transaction in transactionList)
                    {
                        var saleLineProvider = new SaleLineProvider();
                        transaction.SaleLines.AddRange(saleLineProvider.GetLines(connection, transaction.Id, transactionType));
                        var incomeExpenseLineProvider = new IncomeExpenseLineProvider();
                        transaction.IncomeExpenseLines.AddRange(incomeExpenseLineProvider.GetLines(connection, transaction.Id, transactionType));
                        var tenderLineProvider = new TenderLineProvider();
                        transaction.TenderLines.AddRange(tenderLineProvider.GetLines(connection, transaction.Id, transactionType));
                    }
                }

                return transactionList;
            }
        }

        /// <summary>
        /// The query has no ORDER BY, so LIMIT 1 returns whichever row of that type SQLite reads
        /// first, or null when none exists. Lines are added only when a header was found.
        /// </summary>
        public RetailTransaction GetFirst(Connection connection, bool recursive,
            TransactionRepository.SavedTransactionType transactionType)
        {
            using (var command = connection.CreateCommand("SELECT * FROM TRANSACTIONS WHERE TRANSACTIONTYPE = @TRANSACTIONTYPE LIMIT 1"))
            {
                var transactionTypeParam = new SqliteParameter("@TRANSACTIONTYPE", SqliteType.Integer)
                {
                    Value = (int)transactionType
                };
                command.Parameters.Add(transactionTypeParam);
                List<RetailTransaction> transactionList = GetList<RetailTransaction>(connection, command, TransactionPopulator);
                RetailTransaction transaction = transactionList.Count > 0 ? transactionList[0] : null;
                if (recursive && transactionList.Count > 0)
                {
                    var saleLineProvider = new SaleLineProvider();
                    transaction.SaleLines.AddRange(saleLineProvider.GetLines(connection, transaction.Id, transactionType));
                    var incomeExpenseLineProvider = new IncomeExpenseLineProvider();
                    transaction.IncomeExpenseLines.AddRange(incomeExpenseLineProvider.GetLines(connection, transaction.Id, transactionType));
                    var tenderLineProvider = new TenderLineProvider();
                    transaction.TenderLines.AddRange(tenderLineProvider.GetLines(connection, transaction.Id, transactionType));
                }

                return transaction;
            }
        }

        /// <summary>
        /// Looks up one header by both ID and saved type and returns null when no row matches. When
        /// recursive, it fills the three line collections the same way Get does.
        /// </summary>
        public RetailTransaction GetById(Connection connection, bool recursive, string id, TransactionRepository.SavedTransactionType transactionType)
        {
            using (var command = connection.CreateCommand("SELECT * FROM TRANSACTIONS WHERE ID = @ID AND TRANSACTIONTYPE = @TRANSACTIONTYPE LIMIT 1"))
            {
                var idParam = new SqliteParameter("@ID", SqliteType.Text)
                {
                    Value = id
                };
                var transactionTypeParam = new SqliteParameter("@TRANSACTIONTYPE", SqliteType.Integer)
                {
                    Value = (int)transactionType
                };
                command.Parameters.Add(idParam);
                command.Parameters.Add(transactionTypeParam);
                List<RetailTransaction> transactionList = GetList<RetailTransaction>(connection, command, TransactionPopulator);
                RetailTransaction transaction = transactionList.Count > 0 ? transactionList[0] : null;
                if (recursive && transactionList.Count > 0)
                {
                    var saleLineProvider = new SaleLineProvider();
                    transaction.SaleLines.AddRange(saleLineProvider.GetLines(connection, transaction.Id, transactionType));
                    var incomeExpenseLineProvider = new IncomeExpenseLineProvider();
                    transaction.IncomeExpenseLines.AddRange(incomeExpenseLineProvider.GetLines(connection, transaction.Id, transactionType));
                    var tenderLineProvider = new TenderLineProvider();
                    transaction.TenderLines.AddRange(tenderLineProvider.GetLines(connection, transaction.Id, transactionType));
                }

                return transaction;
            }
        }

        /// <summary>
        /// Counts rows in TRANSACTIONS whose TRANSACTIONTYPE equals the given type, through the
        /// base Count helper.
        /// </summary>
        public long Count(Connection connection, TransactionRepository.SavedTransactionType transactionType)
        {
            return Count(connection, TableName, "TRANSACTIONTYPE", (int)transactionType);
        }

        /// <summary>
        /// Writes a new transaction number and, when the ID differs, moves the header and its lines
        /// to newID. A plain Connection gets its own database transaction, and the local connection
        /// variable is swapped for it so every statement below joins it. Any other IConnection is
        /// used as given, and nothing is committed here.
        /// </summary>
        public void UpdateTransactionId(IConnection connection, string transactionID, string newID, string newTransactionNumber, TransactionRepository.SavedTransactionType transactionType)
        {
            Transaction transaction = null;
            try
            {
                if (connection is Connection)
                {
                    transaction = ((Connection)connection).BeginTransaction();
                    connection = transaction;
                }

                var statement = new Statement(TableName, Statement.StatementType.Update);
                if (transactionID != newID)
                {
                    // The line rows keyed by the old ID follow the header to the new ID.
                    statement.AddField("ID", newID, SqliteType.Text);
                }
                // TRANSACTIONNO is written on every call, including when the ID stays the same.
                statement.AddField("TRANSACTIONNO", newTransactionNumber);
                // The WHERE clause uses the old ID, so the row is found before its ID is
                // rewritten.
                statement.AddCondition("ID", transactionID, SqliteType.Text, Statement.ConditionType.Equals);
                statement.AddCondition("TRANSACTIONTYPE", (int)transactionType, SqliteType.Integer, Statement.ConditionType.Equals);
                Save(connection, statement);
                // Lines are moved after the header and inside the same database transaction, so a
                // throw in any table means the commit below is never reached.
                UpdateLineTransactionIds(connection, transactionID, newID, transactionType);
                if (transaction != null)
                {
                    transaction.Commit();
                }
            }
            finally
            {
                // Dispose runs on both success and failure; on failure it runs without Commit
                // having been called.
                if (transaction != null)
                {
                    transaction.Dispose();
                }
            }
        }

        /// <summary>
        /// Moves the sale, tender and income/expense lines of a transaction to its new id.
        /// </summary>
        private void UpdateLineTransactionIds(IConnection connection, string transactionID, string newID, TransactionRepository.SavedTransactionType transactionType)
        {
            if (transactionID == newID)
            {
                return;
            }
            foreach (var lineTable in new[] { "TRANSACTIONLINE", "TRANSACTIONTENDERLINES", "TRANSACTIONINCOMEEXPENSELINE" })
            {
                var statement = new Statement(lineTable, Statement.StatementType.Update);
                statement.AddField("TRANSACTIONID", newID, SqliteType.Text);
                statement.AddCondition("TRANSACTIONID", transactionID, SqliteType.Text, Statement.ConditionType.Equals);
                statement.AddCondition("TRANSACTIONTYPE", (int)transactionType, SqliteType.Integer, Statement.ConditionType.Equals);
                Save(connection, statement);
            }
        }

        /// <summary>
        /// Performs the same header and line ID change as UpdateTransactionId, then has
        /// OfflineTransactionProvider mark the offline record as posted using both the old and the
        /// new ID. All of this runs in one database transaction when a plain Connection is given.
        /// </summary>
        public void MarkAsPosted(IConnection connection, string transactionID, string newID, string newTransactionNumber, TransactionRepository.SavedTransactionType transactionType)
        {
            Transaction transaction = null;
            try
            {
                if (connection is Connection)
                {
                    transaction = ((Connection)connection).BeginTransaction();
                    connection = transaction;
                }

                var statement = new Statement(TableName, Statement.StatementType.Update);
                if (transactionID != newID)
                {
                    statement.AddField("ID", newID, SqliteType.Text);
                }
                statement.AddField("TRANSACTIONNO", newTransactionNumber);
                statement.AddCondition("ID", transactionID, SqliteType.Text, Statement.ConditionType.Equals);
                statement.AddCondition("TRANSACTIONTYPE", (int)transactionType, SqliteType.Integer, Statement.ConditionType.Equals);
                Save(connection, statement);
                UpdateLineTransactionIds(connection, transactionID, newID, transactionType);

                var offlineProvider = new OfflineTransactionProvider();
                // This call runs after the header and lines have moved but before the commit, so
                // the posted mark and the ID change are committed together.
                offlineProvider.MarkAsPosted(connection, transactionID, newID);
                if (transaction != null)
                {
                    transaction.Commit();
                }
            }
            finally
            {
                if (transaction != null)
                {
                    transaction.Dispose();
                }
            }
        }

        /// <summary>
        /// Writes one header row and, when recursive, every sale, tender and income/expense line.
        /// When the caller passes dbTransaction, nothing is begun, committed or disposed here, and
        /// statements run on the connection as given. With any other IConnection and no
        /// dbTransaction, statements also run directly on that connection.
        /// </summary>
        public void Save(IConnection connection, RetailTransaction transaction, bool recursive,
            TransactionRepository.SavedTransactionType transactionType, Transaction dbTransaction = null, bool replace = false)
        {
            var localTransaction = dbTransaction == null;

            try
            {
                // Do this within a database transaction as we need to save a transaction and its sale lines together
                if (connection is Connection && localTransaction)
                {
                    dbTransaction = ((Connection)connection).BeginTransaction();
                    connection = dbTransaction;
                }

                Statement statement;

                // When replace is set, InsertOrReplace is used so a conflicting existing row is
                // replaced; otherwise a plain Insert is used.
                if (replace)
                {
                    statement = new Statement(TableName, Statement.StatementType.InsertOrReplace);
                }
                else
                {
                    statement = new Statement(TableName, Statement.StatementType.Insert);
                }


                Terminal terminal = transaction.Terminal;

                statement.AddField("ID", transaction.Id);
                // Null strings are written as empty text, which the populator's direct string
                // casts can read back.
                statement.AddField("TRANSACTIONNO", transaction.TransactionNumber ?? "");
                statement.AddField("STOREID", terminal.Store.Id);
                statement.AddField("TERMINALID", terminal.Id);
                statement.AddField("STAFFID", terminal.Staff.Id);
                statement.AddField("RECEIPTNO", transaction.ReceiptNumber ?? "");
                statement.AddField("ISVOIDED", transaction.Voided == true ? 1 : 0, SqliteType.Integer);
                // Absent dates are written as DateTime.MinValue in invariant text and never as
                // NULL.
                statement.AddField("BEGINDATE", transaction.BeginDateTime.HasValue ? transaction.BeginDateTime.Value.ToString(CultureInfo.InvariantCulture) : DateTime.MinValue.ToString(CultureInfo.InvariantCulture));
                statement.AddField("ENDDATE", transaction.EndDateTime.HasValue ? transaction.EndDateTime.Value.ToString(CultureInfo.InvariantCulture) : DateTime.MinValue.ToString(CultureInfo.InvariantCulture));
                statement.AddField("CURRENCYCODE", transaction.Terminal.Store.Currency.Id);
                statement.AddField("BUSINESSTAXCODE", transaction.Terminal.Store.TaxGroupId);
                // An absent customer is stored as an empty ID, the value TransactionPopulator
                // reads back as no customer.
                statement.AddField("CUSTOMERID", transaction.Customer != null ? transaction.Customer.Id : "");
                statement.AddField("CUSTDISCGROUP",
                    (transaction.Customer != null && !string.IsNullOrEmpty(transaction.Customer.TaxGroup))
                        ? transaction.Customer.TaxGroup
                        : "");
                // Only the first card of the loyalty contact is stored, so a contact must hold at
                // least one card when it is set.
                statement.AddField("MEMBERCARDNO",
                    transaction.LoyaltyContact != null ? transaction.LoyaltyContact.Cards[0].Id : "");
                // Entry type, percentage and amount are written together so the populator can
                // rebuild the same Discount. Each amount column stores a Money's Value as Real,
                // and its currency is recovered from CURRENCYCODE.
                statement.AddField("MANUALTOTALDISCTYPE", (int)transaction.ManualDiscount.EntryType, SqliteType.Integer);
                statement.AddField("MANUALTOTALDISCPERCENT", transaction.ManualDiscount.Percentage, SqliteType.Real);
                statement.AddField("MANUALTOTALDISCAMOUNT", transaction.ManualDiscount.Amount.Value, SqliteType.Real);
                statement.AddField("NETAMOUNT", transaction.NetAmount.Value, SqliteType.Real);
                statement.AddField("GROSSAMOUNT", transaction.GrossAmount.Value, SqliteType.Real);
                statement.AddField("INCOMEEXPENSEAMOUNT", transaction.IncomeExpenseAmount.Value, SqliteType.Real);
                statement.AddField("NUMBEROFITEMS", transaction.NumberOfItems, SqliteType.Integer);
                statement.AddField("NUMBEROFSALELINES", transaction.NumberOfSaleLines, SqliteType.Integer);
                statement.AddField("BALANCEAMOUNT", transaction.BalanceAmount.Value, SqliteType.Real);
                statement.AddField("HEADDISCOUNTAMOUNT", transaction.HeadDiscount.Value, SqliteType.Real);
                statement.AddField("TOTALDISCOUNTAMOUNT", transaction.TotalDiscount.Value, SqliteType.Real);
                statement.AddField("PAYMENTAMOUNT", transaction.PaymentAmount.Value, SqliteType.Real);
                statement.AddField("TAXAMOUNT", transaction.TaxAmount.Value, SqliteType.Real);
                // TRANSACTIONTYPE tags the row so that every read, update and delete in this
                // provider can filter on it.
                statement.AddField("TRANSACTIONTYPE", (int)transactionType, SqliteType.Integer);
                statement.AddField("OFFLINEPOSTED", transaction.OfflinePosted == true ? 1 : 0, SqliteType.Integer);
                statement.AddField("REFUNDEDRECEIPTNO", transaction.RefundedReceiptNo ?? "");
                statement.AddField("REFUNDEDFROMSTORENO", transaction.RefundedFromStoreNo ?? "");
                statement.AddField("REFUNDEDFROMTERMINALNO", transaction.RefundedFromTerminalNo ?? "");
                statement.AddField("REFUNDEDFROMTRANSNO", transaction.RefundedFromTransNo ?? "");
                Save(connection, statement);

                // Lines are saved in the order sale, tender, income/expense. The tender provider
                // receives only the transaction ID, while the other two receive the whole
                // transaction.
                if (recursive)
                {
                    var saleLineProvider = new SaleLineProvider();
                    foreach (var saleLine in transaction.SaleLines)
                    {
                        saleLineProvider.Save(connection, transaction, saleLine, transactionType);
                    }

                    var tenderLineProvider = new TenderLineProvider();
                    foreach (var tenderLine in transaction.TenderLines)
                    {
                        tenderLineProvider.Save(connection, transaction.Id, tenderLine, transactionType);
                    }

                    var incomeExpenseLineProvider = new IncomeExpenseLineProvider();
                    foreach (var incomeExpenseLine in transaction.IncomeExpenseLines)
                    {
                        incomeExpenseLineProvider.Save(connection, transaction, incomeExpenseLine, transactionType);
                    }
                }

                // Commit is reached only if the header save and every line save above returned
                // without throwing.
                if (localTransaction && dbTransaction != null)
                {
                    dbTransaction.Commit();
                }
            }
            finally
            {
                // Only a transaction started by this call is committed, and only when every save
                // succeeded. A dbTransaction passed in by the caller is never
                // committed or disposed here.
                if (localTransaction && dbTransaction != null)
                {
                    dbTransaction.Dispose();
                }
            }
        }
    }
}
