/*
 * Imports replicated units of measure into the local UNITOFMEASURE table. DeleteAll empties the
 * table. Save upserts a batch through one prepared command inside a single transaction and removes
 * records flagged as deleted by their Id. Records are applied in list order.
 */
using System;
using System.Collections.Generic;
using Microsoft.Data.Sqlite;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using Infrastructure.Data.SQLite.Pos.DB;

namespace Infrastructure.Data.SQLite.Pos.DataImport
{
    public class UnitOfMeasureImportRepository
    {
        /// <summary>
        /// INSERT OR REPLACE means an existing row that conflicts with a unique key of the table is
        /// replaced by the incoming one, not rejected.
        /// </summary>
        private string sqlInsert = @"
INSERT OR REPLACE INTO UNITOFMEASURE(ID,DESCRIPTION ,SHORTDESCRIPTION ,UNITDECIMALS ) 
VALUES(@ID,@DESCRIPTION,@SHORTDESCRIPTION ,@UNITDECIMALS)
";

        /// <summary>
        /// Removes every unit of measure using its own connection, outside any transaction.
        /// </summary>
        public void DeleteAll()
        {

            using(SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (SqliteCommand command = new SqliteCommand("delete from UNITOFMEASURE", conn))
                {
                    command.ExecuteNonQuery();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// A null or empty list returns immediately without opening a connection.
        /// </summary>
        public void Save(List<ReplUnitOfMeasure> unitOfMeasures)
        {
            if (unitOfMeasures == null || unitOfMeasures.Count == 0)
                return;
            
            using(SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using(SqliteTransaction transaction = conn.BeginTransaction())
                {
                    using(SqliteCommand command = conn.CreateCommand())
                    {
                        command.CommandText = sqlInsert;

                        var id = new SqliteParameter("@ID", SqliteType.Text);
                        var description = new SqliteParameter("@DESCRIPTION", SqliteType.Text);
                        var shortDescription = new SqliteParameter("@SHORTDESCRIPTION", SqliteType.Text);
                        // UnitDecimals is the only value bound as an integer. The Id and the two
                        // descriptions are bound as text.
                        var unitDecimals = new SqliteParameter("@UNITDECIMALS", SqliteType.Integer);

                        command.Parameters.Add(id);
                        command.Parameters.Add(description);
                        command.Parameters.Add(shortDescription);
                        command.Parameters.Add(unitDecimals);

                        command.Prepare();

                        foreach (ReplUnitOfMeasure measure in unitOfMeasures)
                        {
                            // A deleted unit is removed by Id and skipped for insertion. If the
                            // same Id appears again later in the list, that later entry inserts it
                            // again.
                            if (measure.IsDeleted)
                            {
                                Delete(measure.Id, conn);
                                continue;
                            }

                            id.Value = measure.Id;
                            description.Value = measure.Description;
                            shortDescription.Value = measure.ShortDescription;
                            unitDecimals.Value = measure.UnitDecimals;                            
                            
                            //try catch for duplicate rows
                            try
                            {
                                // Any insert failure for a single row is rethrown, so the whole
                                // batch is rolled back and the caller is informed.
                                command.ExecuteNonQuery();
                            }
                            catch (System.Exception) 
                            {
                                throw;
                            }    
                        }                        

                        // Commits the deletes and upserts together, and only after every record
                        // succeeded.
                        transaction.Commit();
                    }
                }
                conn.Close();
            }
            
        }

        /// <summary>
        /// Works on the caller's connection so the delete is part of the batch. A null Id matches
        /// only a row whose ID is the empty string.
        /// </summary>
        private void Delete(string Id, SqliteConnection conn)
        {
            using (var command = conn.CreateCommand())
            {
                command.CommandText = "delete from UNITOFMEASURE where ID = @ID";
                command.Parameters.AddWithValue("@ID", Id ?? string.Empty);
                command.ExecuteNonQuery();
            }
        }

    }
}
