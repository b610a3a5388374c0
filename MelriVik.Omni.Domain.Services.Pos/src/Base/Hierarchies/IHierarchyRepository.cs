/*
 * Reads hierarchies: all of them as a list, or a single one by its id.
 */
using System.Collections.Generic;
using MelriVik.Omni.Domain.DataModel.Base.Hierarchies;

namespace MelriVik.Omni.Domain.Services.Base.Hierarchies
{
    public interface IHierarchyRepository
    {
        List<Hierarchy> GetHierarchies();
        Hierarchy GetHierarchy(string id);
    }
}
