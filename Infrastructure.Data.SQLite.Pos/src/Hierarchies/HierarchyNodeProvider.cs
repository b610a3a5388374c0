/*
 * Loads the nodes of one hierarchy, sorted by PRESENTATIONORDER with CODE breaking ties. Each
 * HIERARCHYNODE row is mapped to a HierarchyNode through the populator, which is passed to the
 * base GetList.
 */
using System.Data;
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.DataModel.Base.Hierarchies;
using Microsoft.Data.Sqlite;

namespace Infrastructure.Data.SQLite.Pos.Hierarchies
{
    /// <summary>
    /// Reads the nodes of a hierarchy from HIERARCHYNODE, in presentation order.
    /// </summary>
    internal class HierarchyNodeProvider : DataProvider
    {
        /// <summary>
        /// Leafs and Nodes start as empty lists rather than null. No tree is built here: each node
        /// carries only its parent's code from PARENTNODECODE.
        /// </summary>
        private static HierarchyNode NodePopulator(IDataReader dr)
        {
            return new HierarchyNode
            {
                Id = (string)dr["CODE"],
                ParentNode = (string)dr["PARENTNODECODE"],
                Description = (string)dr["DESCRIPTION"],
                ImageId = dr["IMAGEID"] as string,
                Leafs = new List<HierarchyLeaf>(),
                Nodes = new List<HierarchyNode>()
            };
        }

        public List<HierarchyNode> GetList(Connection connection, string hierarchyId)
        {
            using (var cmd = connection.CreateCommand("select * from HIERARCHYNODE where HIERARCHYCODE=@HIERARCHYCODE order by PRESENTATIONORDER, CODE"))
            {
                // A null hierarchy id becomes an empty string.
                cmd.Parameters.Add(new SqliteParameter("@HIERARCHYCODE", SqliteType.Text) { Value = hierarchyId ?? string.Empty });
                return GetList(connection, cmd, NodePopulator);
            }
        }
    }
}
