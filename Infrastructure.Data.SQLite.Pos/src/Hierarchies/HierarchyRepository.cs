/*
 * Reads MobileMenu hierarchies from the local SQLite database and, for a single hierarchy, builds
 * its tree of nodes and leaves in memory. Each method opens its own Connection for the length of
 * the call and disposes it at the end. Any exception is rethrown as a POSSQLException carrying
 * SQLStatusCode.GetHierarchies and the original exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.DataModel.Base.Hierarchies;
using MelriVik.Omni.Domain.DataModel.Pos;
using MelriVik.Omni.Domain.Services.Base.Hierarchies;

namespace Infrastructure.Data.SQLite.Pos.Hierarchies
{
    /// <summary>
    /// Provides Hierarchy Functions
    /// </summary>
    public class HierarchyRepository : IHierarchyRepository
    {
        /// <summary>
        /// Gets Hierarchies
        /// </summary>
        /// <returns>List<Hierarchy>.</returns>
        public List<Hierarchy> GetHierarchies()
        {
            try
            {
                // The using block disposes the connection even when a provider call throws.
                using (Connection conn = new Connection())
                {
                    HierarchyProvider provider = new HierarchyProvider();
                    return provider.GetList(conn, HierarchyType.MobileMenu);
                }  
            }
            catch (Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.GetHierarchies, ex);
            }
        }

        /// <summary>
        /// Get Hierarchy from id
        /// </summary>
        /// <returns>Hierarchy.</returns>
        public Hierarchy GetHierarchy(string id)
        {
            try
            {
                using (Connection conn = new Connection())
                {
                    HierarchyProvider hierarchyProvider = new HierarchyProvider();
                    Hierarchy hierarchy = hierarchyProvider.Get(conn, HierarchyType.MobileMenu, id);

                    HierarchyNodeProvider nodeProvider = new HierarchyNodeProvider();
                    HierarchyNodeLeafProvider leafProvider = new HierarchyNodeLeafProvider();
                    // Nodes and leaves are read as two flat lists for the whole hierarchy and
                    // linked in memory below, instead of being queried level by level.
                    List<HierarchyNode> nodes = nodeProvider.GetList(conn, hierarchy.Id);
                    List<HierarchyLeaf> leafs = leafProvider.GetList(conn, hierarchy.Id);

                    // Each node gets the leaves and the nodes whose ParentNode equals its Id. The
                    // children are the same objects as those in the flat list, so this one pass
                    // links every depth: with A at the root, B under A and C under B, A.Nodes is
                    // [B] and B.Nodes is [C].
                    foreach (var node in nodes)
                    {
                        node.Leafs = leafs.Where(x => x.ParentNode == node.Id).ToList();

                        node.Nodes = nodes.Where(x => x.ParentNode == node.Id).ToList();
                    }

                    // Only nodes with a null or empty ParentNode sit at the top level; every other
                    // node is reached through its parent.
                    hierarchy.Nodes = nodes.Where(x => string.IsNullOrEmpty(x.ParentNode)).ToList();
                    return hierarchy;
                }
            }
            catch (Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.GetHierarchies, ex);
            }
        }
    }
}
