/*
 * Imports replicated tax setup rows into the local TAXSETUP table. Each row is identified by a
 * business tax group together with a product tax group and carries a tax percent. Save upserts the
 * batch in one transaction and removes flagged records by that pair of keys, while DeleteAll
 * empties the table.
 */
using System;
using System.Collections.Generic;
using Microsoft.Data.Sqlite;
using System.Data;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using Infrastructure.Data.SQLite.Pos.DB;

namespace Infrastructure.Data.SQLite.Pos.DataImport
{
    public class TaxSetupImportRepository
    {
        /// <summary>
        /// Only the two group codes and the percent are written. Any unique key on the table
        /// decides when INSERT OR REPLACE overwrites an existing row.
        /// </summary>
        private string sqlInsert = @"
INSERT OR REPLACE INTO TAXSETUP(	    
        BUSINESSTAXGROUP,
	    PRODUCTTAXGROUP,
	    TAXPERCENT) 
VALUES( @BUSINESSTAXGROUP,
	    @PRODUCTTAXGROUP,
	    @TAXPERCENT) ";

        /// <summary>
        /// Removes every tax setup row on its own connection, with no transaction.
        /// </summary>
        public void DeleteAll()
        {

            using(SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (SqliteCommand command = new SqliteCommand("delete from TAXSETUP", conn))
                {
                    command.ExecuteNonQuery();
                }
                conn.Close();
            }            
        }

        /// <summary>
        /// Returns without touching the database for a null or empty list. Otherwise it processes
        /// the records in order inside one transaction.
        /// </summary>
        public void Save(List<ReplTaxSetup> taxSetups)
        {
            if (taxSetups == null || taxSetups.Count == 0)
                return;
            
            using(SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using(SqliteTransaction transaction = conn.BeginTransaction())
                {
                    using(SqliteCommand command = conn.CreateCommand())
                    {
                        command.CommandText = sqlInsert;

                        var businessTaxGroup = new SqliteParameter("@BUSINESSTAXGROUP", SqliteType.Text);
                        var productTaxGroup = new SqliteParameter("@PRODUCTTAXGROUP", SqliteType.Text);
                        // The percent is bound as DbType.Decimal, and the two group codes are
                        // bound as text.
                        var taxPercent = new SqliteParameter("@TAXPERCENT", DbType.Decimal);

                        command.Parameters.Add(businessTaxGroup);
                        command.Parameters.Add(productTaxGroup);
                        command.Parameters.Add(taxPercent);

                        command.Prepare();

                        foreach (var item in taxSetups)
                        {
                            if (item.IsDeleted)
                            {
                                // Deleted setups are removed by their business and product group
                                // pair and are not re-inserted.
                                Delete(item.BusinessTaxGroup, item.ProductTaxGroup, conn);
                                continue;
                            }

                            businessTaxGroup.Value = item.BusinessTaxGroup;
                            productTaxGroup.Value = item.ProductTaxGroup;
                            // Convert.ToDecimal turns the record's percent into a decimal before
                            // binding, so the parameter always receives the type declared for it.
                            taxPercent.Value = Convert.ToDecimal(item.TaxPercent);

                            command.ExecuteNonQuery();
                        }                        

                        // Nothing from the batch is kept unless the loop finishes without an
                        // exception.
                        transaction.Commit();
                    }
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Shares the caller's connection so the delete joins the batch. Null group codes are
        /// replaced by empty strings, so only rows with empty codes would match.
        /// </summary>
        private void Delete(string businessTaxGroup, string productTaxGroup, SqliteConnection conn)
        {
            using (var command = conn.CreateCommand())
            {
                command.CommandText = "delete from TAXSETUP where BUSINESSTAXGROUP = @BUSINESSTAXGROUP AND PRODUCTTAXGROUP = @PRODUCTTAXGROUP";
                command.Parameters.AddWithValue("@BUSINESSTAXGROUP", businessTaxGroup ?? string.Empty);
                command.Parameters.AddWithValue("@PRODUCTTAXGROUP", productTaxGroup ?? string.Empty);
                command.ExecuteNonQuery();
            }
        }
    }
}
