/*
 * Writes and reads the payment lines of a saved transaction, one row per line, selected by
 * transaction id and saved transaction type together. Save maps a PaymentLine's Payment to
 * columns, writing empty strings for null text fields. TenderLinePopulator maps a row back into a
 * PaymentLine. GetLines returns the rows of one transaction in line-number order, and DeleteLines
 * removes every line matching a transaction id and type.
 */
using System.Data;
using System.Globalization;
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using MelriVik.Omni.Domain.DataModel.Pos.Payments;
using MelriVik.Omni.Domain.DataModel.Pos.TenderTypes;
using Microsoft.Data.Sqlite;

namespace Infrastructure.Data.SQLite.Pos.Transactions
{
    /// <summary>
    /// Stores tender lines in TRANSACTIONTENDERLINES, keyed by transaction id, line number and
    /// saved transaction type.
    /// </summary>
    internal class TenderLineProvider : DataProvider
    {
        private const string TableName = "TRANSACTIONTENDERLINES";

        /// <summary>
        /// The tender type comes back with its id only; RecoverRetailTransaction reloads it.
        /// </summary>
        private static PaymentLine TenderLinePopulator(IDataReader dr)
        {
            // Each text column is cast straight to string, which throws on a database null;
            // because Save writes empty strings for null text fields, rows it wrote read back.
            var payment = new Payment
            {
                Amount = new Money(Convert.ToDecimal(dr["AMOUNT"]), (string)dr["CURRENCYCODE"]),
                TenderType = new TenderType((string)dr["TENDERTYPEID"]),
                StoreId = (string)dr["STOREID"],
                TerminalId = (string)dr["TERMINALID"],
                StaffId = (string)dr["STAFFID"],
                CardNumber = (string)dr["EFTCARDNUMBER"],
                CardType = (string)dr["EFTCARDTYPE"],
                AuthenticationCode = (string)dr["EFTAUTHCODE"],
                EFTMessage = (string)dr["EFTMESSAGE"],
                EFTTransactionId = (string)dr["EFTTRANSACTIONID"],
                VerificationMethod = (VerificationMethod)dr.GetInt32(dr.GetOrdinal("EFTVERIFICATIONMETHOD")),
                TransactionId = (string)dr["PAYMENTTRANSACTIONID"],
                ReceiptInfo = DictionarySerialization.DeserializeStringRecInfo((string)dr["RECEIPTINFODICT"]),
                TransactionType = (PaymentTransactionType)dr.GetInt32(dr.GetOrdinal("PAYMENTTRANSACTIONTYPE")),
                AuthorizationStatus = (AuthorizationStatus)dr.GetInt32(dr.GetOrdinal("AUTHORIZATIONSTATUS")),
                DateTime = DateTime.Parse((string)dr["UTCDATETIME"], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind).ToLocalTime()
            };
            // The line number comes from the LINENO column, not from ID, though Save writes the
            // same number into both.
            return new PaymentLine(dr.GetInt32(dr.GetOrdinal("LINENO")), payment);
        }

        public void DeleteLines(Connection connection, string transactionID, TransactionRepository.SavedTransactionType transactionType)
        {
            var statement = new Statement(TableName, Statement.StatementType.Delete);
            // Both conditions must match, so lines of the same transaction id saved under another
            // type are kept.
            statement.AddCondition("TRANSACTIONID", transactionID, SqliteType.Text, Statement.ConditionType.Equals);
            statement.AddCondition("TRANSACTIONTYPE", (int)transactionType, SqliteType.Integer, Statement.ConditionType.Equals);
            ExecuteNonQuery(connection, statement);
        }

        public List<PaymentLine> GetLines(Connection connection, string transactionID, TransactionRepository.SavedTransactionType transactionType)
        {
            using (SqliteCommand command = connection.CreateCommand("SELECT * FROM TRANSACTIONTENDERLINES WHERE TRANSACTIONID = @TRANSACTIONID AND TRANSACTIONTYPE = @TRANSACTIONTYPE ORDER BY LINENO"))
            {
                command.Parameters.Add(new SqliteParameter("@TRANSACTIONID", SqliteType.Text) { Value = transactionID });
                command.Parameters.Add(new SqliteParameter("@TRANSACTIONTYPE", SqliteType.Integer) { Value = (int)transactionType });
                return GetList(connection, command, TenderLinePopulator);
            }
        }

        public void Save(IConnection connection, string transactionId, PaymentLine line, TransactionRepository.SavedTransactionType transactionType)
        {
            Payment payment = line.Payment;
            var st = new Statement(TableName, Statement.StatementType.Insert);
            st.AddField("ID", line.LineNumber.ToString());
            st.AddField("TRANSACTIONID", transactionId);
            st.AddField("LINENO", line.LineNumber, SqliteType.Integer);
            st.AddField("TENDERTYPEID", payment.TenderType?.Id ?? "");
            st.AddField("STOREID", payment.StoreId ?? "");
            st.AddField("TERMINALID", payment.TerminalId ?? "");
            st.AddField("STAFFID", payment.StaffId ?? "");
            st.AddField("AMOUNT", payment.Amount.Value, SqliteType.Real);
            st.AddField("CURRENCYCODE", payment.Amount.Currency?.Id ?? "");
            // VOIDED is always written as 0 and EFTCARDNAME as an empty string;
            // TenderLinePopulator reads neither.
            st.AddField("VOIDED", 0, SqliteType.Integer);
            st.AddField("EFTCARDNUMBER", payment.CardNumber ?? "");
            st.AddField("EFTCARDNAME", "");
            st.AddField("EFTCARDTYPE", payment.CardType ?? "");
            st.AddField("EFTAUTHCODE", payment.AuthenticationCode ?? "");
            st.AddField("EFTMESSAGE", payment.EFTMessage ?? "");
            st.AddField("EFTTRANSACTIONID", payment.EFTTransactionId ?? "");
            // Enums are stored as their integer values, so renumbering VerificationMethod,
            // PaymentTransactionType or AuthorizationStatus changes how existing rows read back.
            st.AddField("EFTVERIFICATIONMETHOD", (int)payment.VerificationMethod, SqliteType.Integer);
            st.AddField("PAYMENTTRANSACTIONID", payment.TransactionId ?? "");
            // A null ReceiptInfo is stored as a serialized empty list, so the reader still gets a
            // string to deserialize.
            st.AddField("RECEIPTINFODICT", DictionarySerialization.Serialize(payment.ReceiptInfo ?? new List<ReceiptInfo>()));
            st.AddField("PAYMENTTRANSACTIONTYPE", (int)payment.TransactionType, SqliteType.Integer);
            st.AddField("AUTHORIZATIONSTATUS", (int)payment.AuthorizationStatus, SqliteType.Integer);
            // The time is stored as UTC in the round-trip "o" format; the populator parses it with
            // RoundtripKind and converts to local time, so 10:00 local in a zone two hours ahead
            // of UTC is stored as 08:00 with a Z suffix and reads back as 10:00 there.
            st.AddField("UTCDATETIME", payment.DateTime.ToUniversalTime().ToString("o", CultureInfo.InvariantCulture));
            st.AddField("TRANSACTIONTYPE", (int)transactionType, SqliteType.Integer);
            Save(connection, st);
        }
    }
}
