/*
 * Back office queries for items: stock by store, terminal and variant, with a window of days for
 * arriving stock; price checks for a terminal or inside a transaction; and cross-sell item ids.
 */
using System.Collections.Generic;
using MelriVik.Omni.Domain.DataModel.Base.Requests;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using MelriVik.Omni.Domain.DataModel.Pos.Items;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions;

namespace MelriVik.Omni.Domain.Services.Pos.Items
{
    /// <summary>
    /// Stock, prices and cross-selling of items on the back office.
    /// </summary>
    public interface IRemoteItemRepository
    {
        /// <summary>
        /// ItemService always passes 0 as the arriving-in-stock days.
        /// </summary>
        List<InventoryResponse> RetailItemsInStockGet(string storeId, string terminalId, string itemId, string variantId, int arrivingInStockInDays);
        decimal RetailItemPriceCheck(RetailItem item, Terminal terminal);
        decimal RetailItemPriceCheckInTransaction(RetailItem item, RetailTransaction transaction);
        List<string> GetCrossSellRetailItemIds(string storeId, string itemId);
    }
}
