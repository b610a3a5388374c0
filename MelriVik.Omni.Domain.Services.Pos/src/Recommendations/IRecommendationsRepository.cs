/*
 * Returns recommended item ids for a user, a store and a list of items, and reports whether
 * recommendations are active.
 */
using System.Collections.Generic;

namespace MelriVik.Omni.Domain.Services.Pos.Recommendations
{
    public interface IRecommendationsRepository
    {
        IEnumerable<string> GetRecommendedItemIDList(string userId, string storeId, List<string> itemIds);
        bool IsActive();
    }
}
