/*
 * Reads hierarchy headers of a single type from HIERARCHY. GetList returns all of them ordered by
 * CODE, and Get narrows the result to one code. Both use the same populator, which leaves Nodes
 * empty, so nodes have to be loaded separately.
 */
using System.Data;
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.DataModel.Base.Hierarchies;
using Microsoft.Data.Sqlite;

namespace Infrastructure.Data.SQLite.Pos.Hierarchies
{
    /// <summary>
    /// Reads hierarchies of one type from HIERARCHY.
    /// </summary>
    internal class HierarchyProvider : DataProvider
    {
        /// <summary>
        /// HIERARCHYTYPE is read as an int and cast to HierarchyType. A number outside the enum's
        /// members still casts and gives an unnamed value.
        /// </summary>
        private static Hierarchy HierarchyPopulator(IDataReader dr)
        {
            return new Hierarchy
            {
                Id = (string)dr["CODE"],
                Description = (string)dr["DESCRIPTION"],
                Type = (HierarchyType)dr.GetInt32(dr.GetOrdinal("HIERARCHYTYPE")),
                Nodes = new List<HierarchyNode>()
            };
        }

        public List<Hierarchy> GetList(Connection connection, HierarchyType type)
        {
            using (var cmd = connection.CreateCommand("select * from HIERARCHY where HIERARCHYTYPE=@HIERARCHYTYPE order by CODE"))
            {
                // The enum is bound as its int value to match the integer column.
                cmd.Parameters.Add(new SqliteParameter("@HIERARCHYTYPE", SqliteType.Integer) { Value = (int)type });
                return GetList(connection, cmd, HierarchyPopulator);
            }
        }

        /// <summary>
        /// Returns null when no hierarchy of that type has the id.
        /// </summary>
        public Hierarchy Get(Connection connection, HierarchyType type, string id)
        {
            using (var cmd = connection.CreateCommand("select * from HIERARCHY where HIERARCHYTYPE=@HIERARCHYTYPE and CODE=@CODE"))
            {
                cmd.Parameters.Add(new SqliteParameter("@HIERARCHYTYPE", SqliteType.Integer) { Value = (int)type });
                cmd.Parameters.Add(new SqliteParameter("@CODE", SqliteType.Text) { Value = id ?? string.Empty });
                // Only the first row is kept, and an empty result gives null through
                // FirstOrDefault.
                return GetList(connection, cmd, HierarchyPopulator).FirstOrDefault();
            }
        }
    }
}
