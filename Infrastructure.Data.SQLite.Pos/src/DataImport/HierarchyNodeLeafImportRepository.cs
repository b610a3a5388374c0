/*
 * Mirrors replicated hierarchy leaves into the HIERARCHYNODELEAF table. Save upserts live records
 * and deletes flagged ones in list order, all inside one transaction on one connection. DeleteAll
 * wipes the table on its own connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Sqlite;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using Infrastructure.Data.SQLite.Pos.DB;

namespace Infrastructure.Data.SQLite.Pos.DataImport
{
    public class HierarchyNodeLeafImportRepository
    {
        /// <summary>
        /// A row that conflicts on a unique key is replaced whole. The leaf's NodeId is what lands
        /// in PARENTNODECODE.
        /// </summary>
        string sqlInsertHierarchyNodeLink =
            "INSERT OR REPLACE INTO HIERARCHYNODELEAF(" +
                "ID, HIERARCHYCODE, TYPE, PARENTNODECODE, DESCRIPTION, IMAGEID) " +
                "VALUES(@ID, @HIERARCHYCODE, @TYPE, @PARENTNODECODE, @DESCRIPTION, @IMAGEID)";

        /// <summary>
        /// Matches on all four of ID, HIERARCHYCODE, TYPE and PARENTNODECODE. For example, a
        /// deleted record with Type 2 leaves a stored row with the same ID, hierarchy and parent
        /// but Type 1.
        /// </summary>
        string sqlDeleteHeirarchyNodeLink =
            "DELETE from HIERARCHYNODELEAF where ID = @ID AND HIERARCHYCODE = @HIERARCHYCODE AND TYPE = @TYPE AND PARENTNODECODE = @PARENTNODECODE";

        string sqlDeleteAllHierarchyNodeLink =
            "DELETE from HIERARCHYNODELEAF";

        /// <summary>
        /// Removes every leaf in one statement, effective immediately and not tied to Save.
        /// </summary>
        public void DeleteAll()
        {
            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (SqliteCommand comm = new SqliteCommand(sqlDeleteAllHierarchyNodeLink, conn))
                {
                    comm.ExecuteNonQuery();
                }

                conn.Close();
            }
        }

        /// <summary>
        /// Null or empty input returns without opening a connection. A later record for the same
        /// key overrides an earlier one, because records are applied sequentially.
        /// </summary>
        public void Save(List<ReplHierarchyLeaf> hierarchyNodeLinks)
        {
            if (hierarchyNodeLinks == null || hierarchyNodeLinks.Count == 0)
                return;

            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                // Disposing the transaction after an exception, without Commit, rolls the batch
                // back, so nothing is kept from a failed import.
                using (SqliteTransaction transaction = conn.BeginTransaction())
                using (var commInsert = conn.CreateCommand())
                {
                    commInsert.CommandText = sqlInsertHierarchyNodeLink;
                    var paramId = new SqliteParameter("@ID", SqliteType.Text);
                    var paramHierarchyCode = new SqliteParameter("@HIERARCHYCODE", SqliteType.Text);
                    var paramType = new SqliteParameter("@TYPE", SqliteType.Integer);
                    var paramParentNode = new SqliteParameter("@PARENTNODECODE", SqliteType.Text);
                    var paramDescription = new SqliteParameter("@DESCRIPTION", SqliteType.Text);
                    var paramImageId = new SqliteParameter("@IMAGEID", SqliteType.Text);

                    commInsert.Parameters.Add(paramId);
                    commInsert.Parameters.Add(paramHierarchyCode);
                    commInsert.Parameters.Add(paramType);
                    commInsert.Parameters.Add(paramParentNode);
                    commInsert.Parameters.Add(paramDescription);
                    commInsert.Parameters.Add(paramImageId);
                    // Prepared once; each live leaf only rebinds the six values before executing.
                    commInsert.Prepare();

                    foreach (var nodeLink in hierarchyNodeLinks)
                    {
                        if (nodeLink.IsDeleted)
                        {
                            Delete(nodeLink, conn);
                        }
                        else
                        {
                            paramId.Value = nodeLink.Id;
                            paramHierarchyCode.Value = nodeLink.HierarchyCode;
                            paramType.Value = nodeLink.Type;
                            paramParentNode.Value = nodeLink.NodeId;
                            paramDescription.Value = nodeLink.Description;
                            paramImageId.Value = nodeLink.ImageId;
                            commInsert.ExecuteNonQuery();
                        }
                    }
                    // Deletes issued through Delete on this connection commit together with the
                    // upserts.
                    transaction.Commit();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Creates and prepares a new command for each deleted leaf on Save's connection. It binds
        /// NodeId to PARENTNODECODE just as the insert does, so the four-column match lines up with
        /// stored rows.
        /// </summary>
        void Delete(ReplHierarchyLeaf leaf, SqliteConnection conn)
        {
            using (var comm = conn.CreateCommand())
            {
                comm.CommandText = sqlDeleteHeirarchyNodeLink;
                var paramId = new SqliteParameter("@ID", SqliteType.Text);
                var paramHierarchyCode = new SqliteParameter("@HIERARCHYCODE", SqliteType.Text);
                var paramType = new SqliteParameter("@TYPE", SqliteType.Integer);
                var paramParentNode = new SqliteParameter("@PARENTNODECODE", SqliteType.Text);

                comm.Parameters.Add(paramId);
                comm.Parameters.Add(paramHierarchyCode);
                comm.Parameters.Add(paramType);
                comm.Parameters.Add(paramParentNode);
                comm.Prepare();

                paramId.Value = leaf.Id;
                paramHierarchyCode.Value = leaf.HierarchyCode;
                paramType.Value = leaf.Type;
                paramParentNode.Value = leaf.NodeId;

                comm.ExecuteNonQuery();
            }
        }
    }
}
