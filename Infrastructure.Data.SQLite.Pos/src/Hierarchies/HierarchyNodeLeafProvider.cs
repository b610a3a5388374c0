/*
 * Loads the leaves that belong to one hierarchy, ordered by ID. Each HIERARCHYNODELEAF row is
 * turned into a HierarchyLeaf by the populator, which is passed to the base class's GetList.
 */
using System.Data;
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.DataModel.Base.Hierarchies;
using Microsoft.Data.Sqlite;

namespace Infrastructure.Data.SQLite.Pos.Hierarchies
{
    /// <summary>
    /// Reads the leafs of a hierarchy from HIERARCHYNODELEAF.
    /// </summary>
    internal class HierarchyNodeLeafProvider : DataProvider
    {
        /// <summary>
        /// IMAGEID is read with as string, so a NULL image yields null. A NULL in ID,
        /// PARENTNODECODE or DESCRIPTION throws on the string cast.
        /// </summary>
        private static HierarchyLeaf LeafPopulator(IDataReader dr)
        {
            return new HierarchyLeaf
            {
                Id = (string)dr["ID"],
                ParentNode = (string)dr["PARENTNODECODE"],
                Description = (string)dr["DESCRIPTION"],
                ImageId = dr["IMAGEID"] as string,
                Type = dr.GetInt32(dr.GetOrdinal("TYPE"))
            };
        }

        public List<HierarchyLeaf> GetList(Connection connection, string hierarchyId)
        {
            using (var cmd = connection.CreateCommand("select * from HIERARCHYNODELEAF where HIERARCHYCODE=@HIERARCHYCODE order by ID"))
            {
                // A null hierarchy id is sent as an empty string, so it matches only rows with an
                // empty HIERARCHYCODE.
                cmd.Parameters.Add(new SqliteParameter("@HIERARCHYCODE", SqliteType.Text) { Value = hierarchyId ?? string.Empty });
                return GetList(connection, cmd, LeafPopulator);
            }
        }
    }
}
