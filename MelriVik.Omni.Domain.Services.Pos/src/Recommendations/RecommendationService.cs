/*
 * Turns the item ids recommended by an IRecommendationsRepository into RetailItem objects, which
 * are loaded from a local item repository supplied with each call. The recommendations repository
 * is fixed at construction and also answers whether the service is active. The Async methods run
 * the synchronous work on the thread pool through Task.Run.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MelriVik.Omni.Domain.DataModel.Pos.Items;
using MelriVik.Omni.Domain.Services.Pos.Items;
using System;

namespace MelriVik.Omni.Domain.Services.Pos.Recommendations
{
    // Call to recommendation service

    public class RecommendationService
    {
        private IRecommendationsRepository repository;

        public RecommendationService(IRecommendationsRepository repository)
        {
            this.repository = repository;
        }

        public List<RetailItem> GetRecommendedItemIDList(string userID, string storeID, List<string> itemIDs, ILocalItemRepository itemRepository)
        {
            var itemIDList = repository.GetRecommendedItemIDList(userID, storeID, itemIDs);
            RetailItem retItem;
            List<RetailItem> retItemList = new List<RetailItem>();
            // Any id whose lookup throws or returns null is skipped without a trace, so the result
            // can be shorter than the recommended list; the items that do load keep the order in
            // which the repository returned their ids.
            foreach (var recommendedItemId in itemIDList)
            {
                try
                {
                    retItem = itemRepository.GetRetailItemById(recommendedItemId, "");
                    if (retItem != null)
                    {
                        retItemList.Add(retItem);
                    }
                    
                }
                catch (Exception)
                {
                                        
                }
            }
            return retItemList;
        }

        public async Task<List<RetailItem>> GetRecommendedItemIDListAsync(string userID, string storeID, List<string> itemIDs, ILocalItemRepository itemRepository)
        {
            return await Task.Run(() => GetRecommendedItemIDList(userID, storeID, itemIDs, itemRepository));
        }

        public async Task<bool> IsActiveAsync()
        {
            return await Task.Run(() => repository.IsActive());
        }
    }
}
