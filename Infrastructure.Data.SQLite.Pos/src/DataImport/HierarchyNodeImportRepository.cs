/*
 * Keeps the local HIERARCHYNODE table in step with replicated hierarchy nodes. Save opens its own
 * connection and starts a transaction. It prepares one upsert command, then walks the list,
 * upserting live nodes and handing records flagged IsDeleted to Delete on that same connection. It
 * commits once, after the last record. DeleteAll empties the table on a separate connection with
 * no transaction, and neither method needs the other to be called first.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Sqlite;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using Infrastructure.Data.SQLite.Pos.DB;

namespace Infrastructure.Data.SQLite.Pos.DataImport
{
    public class HierarchyNodeImportRepository
    {
        /// <summary>
        /// With INSERT OR REPLACE, a row that conflicts on a unique key of the table is removed and
        /// the new one inserted, so every column is overwritten rather than merged.
        /// </summary>
        string sqlInsertHierarchyNode =
            "INSERT OR REPLACE INTO HIERARCHYNODE(" +
                "CODE, HIERARCHYCODE, PARENTNODECODE, DESCRIPTION, IMAGEID, INDENTATION, CHILDRENORDER, PRESENTATIONORDER) " +
                "VALUES(@CODE, @HIERARCHYCODE, @PARENTNODECODE, @DESCRIPTION, @IMAGEID, @INDENTATION, @CHILDRENORDER, @PRESENTATIONORDER)";

        /// <summary>
        /// Matches the pair of CODE and HIERARCHYCODE, so a node with the same code under another
        /// hierarchy is kept.
        /// </summary>
        string sqlDeleteHeirarchyNode =
            "DELETE from HIERARCHYNODE " +
            "where CODE = @CODE AND HIERARCHYCODE = @HIERARCHYCODE";

        string sqlDeleteAllHierarchyNode =
            "DELETE from HIERARCHYNODE";

        /// <summary>
        /// Runs a single statement that takes effect at once, independent of any Save batch.
        /// </summary>
        public void DeleteAll()
        {
            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (SqliteCommand comm = new SqliteCommand(sqlDeleteAllHierarchyNode, conn))
                {
                    comm.ExecuteNonQuery();
                }

                conn.Close();
            }
        }

        /// <summary>
        /// A null or empty list returns before any connection is opened. Records are applied one by
        /// one, so the last record for a key wins: [upsert N1, delete N1] leaves no row, while
        /// [delete N1, upsert N1] leaves N1 stored.
        /// </summary>
        public void Save(List<ReplHierarchyNode> hierarchyNodes)
        {
            if (hierarchyNodes == null || hierarchyNodes.Count == 0)
                return;

            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                // If a statement throws before Commit, disposing the uncommitted transaction rolls
                // back the whole batch, leaving the table as it was.
                using (SqliteTransaction transaction = conn.BeginTransaction())
                using (var commInsert = conn.CreateCommand())
                {
                    commInsert.CommandText = sqlInsertHierarchyNode;
                    var paramCode = new SqliteParameter("@CODE", SqliteType.Text);
                    var paramHierarchyCode = new SqliteParameter("@HIERARCHYCODE", SqliteType.Text);
                    var paramParentNode = new SqliteParameter("@PARENTNODECODE", SqliteType.Text);
                    var paramDescription = new SqliteParameter("@DESCRIPTION", SqliteType.Text);
                    var paramImageId = new SqliteParameter("@IMAGEID", SqliteType.Text);
                    var paramIndentation = new SqliteParameter("@INDENTATION", SqliteType.Integer);
                    var paramChildrenOrder = new SqliteParameter("@CHILDRENORDER", SqliteType.Integer);
                    var paramPresentationOrder = new SqliteParameter("@PRESENTATIONORDER", SqliteType.Integer);
                    
                    commInsert.Parameters.Add(paramCode);
                    commInsert.Parameters.Add(paramHierarchyCode);
                    commInsert.Parameters.Add(paramParentNode);
                    commInsert.Parameters.Add(paramDescription);
                    commInsert.Parameters.Add(paramImageId);
                    commInsert.Parameters.Add(paramIndentation);
                    commInsert.Parameters.Add(paramChildrenOrder);
                    commInsert.Parameters.Add(paramPresentationOrder);
                    // Prepared once and reused for every live node; only the parameter values
                    // change per iteration.
                    commInsert.Prepare();

                    foreach (var node in hierarchyNodes)
                    {
                        if (node.IsDeleted)
                        {
                            Delete(node, conn);
                        }
                        else
                        {
                            // The replicated Id is written to CODE.
                            paramCode.Value = node.Id;
                            paramHierarchyCode.Value = node.HierarchyCode;
                            paramParentNode.Value = node.ParentNode;
                            paramDescription.Value = node.Description;
                            paramImageId.Value = node.ImageId;
                            paramIndentation.Value = node.Indentation;
                            paramChildrenOrder.Value = node.ChildrenOrder;
                            paramPresentationOrder.Value = node.PresentationOrder;
                            commInsert.ExecuteNonQuery();
                        }
                    }
                    // The deletes issued through Delete ran on this connection while the
                    // transaction was open, so they commit together with the upserts.
                    transaction.Commit();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Builds and prepares a fresh two-parameter command for each deleted record, using the
        /// connection Save already holds so the delete runs inside its open transaction.
        /// </summary>
        void Delete(ReplHierarchyNode node, SqliteConnection conn)
        {
            using (var comm = conn.CreateCommand())
            {
                comm.CommandText = sqlDeleteHeirarchyNode;
                var paramCode = new SqliteParameter("@CODE", SqliteType.Text);
                var paramHierarchyCode = new SqliteParameter("@HIERARCHYCODE", SqliteType.Text);

                comm.Parameters.Add(paramCode);
                comm.Parameters.Add(paramHierarchyCode);
                comm.Prepare();

                paramCode.Value = node.Id;
                paramHierarchyCode.Value = node.HierarchyCode;

                comm.ExecuteNonQuery();
            }
        }
    }
}
