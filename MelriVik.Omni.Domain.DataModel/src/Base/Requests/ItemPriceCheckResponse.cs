/*
 * Collects one response per priced line; the constructor starts the list empty so callers can add
 * without a null check.
 */
using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Base.Requests
{
    public class ItemPriceCheckResponse
    {
        public List<ItemPriceCheckLineResponse> ItemPriceCheckLineResponses { get; set; }

        public ItemPriceCheckResponse()
        {
            ItemPriceCheckLineResponses = new List<ItemPriceCheckLineResponse>();
        }
    }
}
