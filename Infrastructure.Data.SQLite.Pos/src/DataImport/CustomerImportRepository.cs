/*
 * Writes replicated customer records into the local SQLite CUSTOMER table. Save opens one
 * connection and one transaction and prepares a single INSERT OR REPLACE command. For each record
 * it either rebinds the shared parameters and runs that command, or, when the record is flagged as
 * deleted, removes the row by account number through Delete on the same connection. Changes become
 * visible only at the final Commit, so an exception midway leaves the table as it was. DeleteAll
 * empties the table on a separate connection, and each public method opens and closes its own
 * connection, so no state is kept between calls.
 */
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.Sqlite;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using Infrastructure.Data.SQLite.Pos.DB;

namespace Infrastructure.Data.SQLite.Pos.DataImport
{
    public class CustomerImportRepository
    {
        private string sqlInsert =
@"
INSERT OR REPLACE INTO Customer(ACCOUNTNUM,
        NAME,
        CURRENCY,
        BLOCKED,
        STREET,
        CITY,
        ZIPCODE,
        STATE,
        COUNTY,
        COUNTRY,
        URL,
        EMAIL,
        CELLULARPHONE,
        PHONELOCAL,
        INCLTAX,
        TAXGROUP,
        FIRSTNAME,
        MIDDLENAME,
        LASTNAME,
        NAMEPREFIX,
        NAMESUFFIX,
        RECEIPTOPTION,
        RECEIPTEMAIL) 
VALUES(@ACCOUNTNUM,
        @NAME,
        @CURRENCY,
        @BLOCKED,
        @STREET,
        @CITY,
        @ZIPCODE,
        @STATE,
        @COUNTY,
        @COUNTRY,
        @URL,
        @EMAIL,
        @CELLULARPHONE,
        @PHONELOCAL,
        @INCLTAX,
        @TAXGROUP,
        @FIRSTNAME,
        @MIDDLENAME,
        @LASTNAME,
        @NAMEPREFIX,
        @NAMESUFFIX,
        @RECEIPTOPTION,
        @RECEIPTEMAIL)";

        /// <summary>
        /// Removes every row from CUSTOMER with one statement on a connection of its own; the
        /// statement runs without an explicit transaction and takes effect as soon as it finishes.
        /// </summary>
        public void DeleteAll()
        {
            using (SqliteConnection dbcon = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                dbcon.Open();
                using (SqliteCommand cmd = new SqliteCommand("delete from CUSTOMER", dbcon))
                {
                    cmd.ExecuteNonQuery();
                }
                dbcon.Close();
            }         
        }

        /// <summary>
        /// Applies a batch in list order: records flagged IsDeleted are removed, and all others are
        /// inserted or replaced with every column taken from the record.
        /// </summary>
        public void Save(List<ReplCustomer> customers)
        {
            // A null or empty batch returns before any connection is opened, so it changes
            // nothing.
            if (customers == null || customers.Count == 0)
                return;

            //Inserting the entries in database          
            using (SqliteConnection dbcon = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                dbcon.Open();
                // All inserts and deletes of the batch share this transaction. If any
                // ExecuteNonQuery throws, Commit is never reached and disposing the transaction
                // rolls back the whole batch.
                using (SqliteTransaction transaction = dbcon.BeginTransaction())
                {
                    // CreateCommand on a connection with an open transaction gives a command
                    // enlisted in it; Delete builds its commands the same way for that reason.
                    using (SqliteCommand cmd = dbcon.CreateCommand())
                    {
                        cmd.CommandText = sqlInsert;

                        // Parameters are created and added once, outside the loop; each iteration
                        // only overwrites their Value, so the one prepared statement serves every
                        // record.
                        var prAccountNumber = new SqliteParameter("@ACCOUNTNUM", SqliteType.Text);
                        var prName = new SqliteParameter("@NAME", SqliteType.Text);
                        var prCurrency = new SqliteParameter("@CURRENCY", SqliteType.Text);
                        var prblocked = new SqliteParameter("@BLOCKED", DbType.Int16);
                        var prStreet = new SqliteParameter("@STREET", SqliteType.Text);
                        var prCity = new SqliteParameter("@CITY", SqliteType.Text);
                        var prZipCode = new SqliteParameter("@ZIPCODE", SqliteType.Text);
                        var prState = new SqliteParameter("@STATE", SqliteType.Text);
                        var prCounty = new SqliteParameter("@COUNTY", SqliteType.Text);
                        var prCountry = new SqliteParameter("@COUNTRY", SqliteType.Text);
                        var prURL = new SqliteParameter("@URL", SqliteType.Text);
                        var prEmail = new SqliteParameter("@EMAIL", SqliteType.Text);
                        var prCellularPhone = new SqliteParameter("@CELLULARPHONE", SqliteType.Text);
                        var prPhoneLocal = new SqliteParameter("@PHONELOCAL", SqliteType.Text);
                        var prIncludeTax = new SqliteParameter("@INCLTAX", DbType.Int16);
                        var prTaxGroup = new SqliteParameter("@TAXGROUP", SqliteType.Text);
                        var prFirstName = new SqliteParameter("@FIRSTNAME", SqliteType.Text);
                        var prMiddleName = new SqliteParameter("@MIDDLENAME", SqliteType.Text);
                        var prLastName = new SqliteParameter("@LASTNAME", SqliteType.Text);
                        var prNamePrefix = new SqliteParameter("@NAMEPREFIX", SqliteType.Text);
                        var prNameSuffix = new SqliteParameter("@NAMESUFFIX", SqliteType.Text);
                        var prReceiptOption = new SqliteParameter("@RECEIPTOPTION", SqliteType.Integer);
                        var prReceiptEmail = new SqliteParameter("@RECEIPTEMAIL", SqliteType.Text);
                     

                        cmd.Parameters.Add(prAccountNumber);
                        cmd.Parameters.Add(prName);
                        cmd.Parameters.Add(prCurrency);
                        cmd.Parameters.Add(prblocked);
                        cmd.Parameters.Add(prStreet);
                        cmd.Parameters.Add(prCity);
                        cmd.Parameters.Add(prZipCode);
                        cmd.Parameters.Add(prState);
                        cmd.Parameters.Add(prCounty);
                        cmd.Parameters.Add(prCountry);
                        cmd.Parameters.Add(prURL);
                        cmd.Parameters.Add(prEmail);
                        cmd.Parameters.Add(prCellularPhone);
                        cmd.Parameters.Add(prPhoneLocal);
                        cmd.Parameters.Add(prIncludeTax);
                        cmd.Parameters.Add(prTaxGroup);
                        cmd.Parameters.Add(prFirstName);
                        cmd.Parameters.Add(prMiddleName);
                        cmd.Parameters.Add(prLastName);
                        cmd.Parameters.Add(prNamePrefix);
                        cmd.Parameters.Add(prNameSuffix);
                        cmd.Parameters.Add(prReceiptOption);
                        cmd.Parameters.Add(prReceiptEmail);
                        
                        cmd.Prepare();
                        foreach (var customer in customers)
                        {
                            // Records are applied in list order, so a batch holding a delete and
                            // then an insert for account A ends with A present, while the reverse
                            // order ends with A removed. The deleted branch skips binding and
                            // leaves the previous record's values in the parameters, which does
                            // not matter because the insert is not executed for it.
                            if (customer.IsDeleted)
                            {
                                Delete(customer.AccountNumber, dbcon);
                                continue;
                            }
                            prAccountNumber.Value = customer.AccountNumber;
                            prName.Value = customer.Name;
                            prCurrency.Value = customer.Currency;
                            prblocked.Value = customer.Blocked;
                            prStreet.Value = customer.Street;
                            prCity.Value = customer.City;
                            prZipCode.Value = customer.ZipCode;
                            prState.Value = customer.State;
                            prCounty.Value = customer.County;
                            prCountry.Value = customer.Country;
                            prURL.Value = customer.URL;
                            prEmail.Value = customer.Email;
                            prCellularPhone.Value = customer.CellularPhone;
                            prPhoneLocal.Value = customer.PhoneLocal;
                            prIncludeTax.Value = customer.IncludeTax;
                            prTaxGroup.Value = customer.TaxGroup;
                            prFirstName.Value = customer.FirstName;
                            prMiddleName.Value = customer.MiddleName;
                            prLastName.Value = customer.LastName;
                            prNamePrefix.Value = customer.NamePrefix;
                            prNameSuffix.Value = customer.NameSuffix;
                            prReceiptOption.Value = customer.ReceiptOption;
                            prReceiptEmail.Value = customer.ReceiptEmail;
                          
                            cmd.ExecuteNonQuery();
                        }

                        transaction.Commit();
                    }
                }
                dbcon.Close();
            }
        }

        /// <summary>
        /// Deletes the customer row whose ACCOUNTNUM equals Id, using a fresh command on the
        /// caller's connection so it runs inside the Save transaction. An Id that matches nothing
        /// deletes nothing and raises no error.
        /// </summary>
        private void Delete(string Id, SqliteConnection conn)
        {
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = "delete from CUSTOMER where ACCOUNTNUM = @ACCOUNTNUM";
                // A null Id is sent as an empty string so the parameter always has a value; it
                // then only matches rows whose ACCOUNTNUM is an empty string.
                cmd.Parameters.AddWithValue("@ACCOUNTNUM", Id ?? string.Empty);
                cmd.ExecuteNonQuery();
            }
        }
    }
}
