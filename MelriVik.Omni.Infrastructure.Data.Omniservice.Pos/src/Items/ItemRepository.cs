/*
 * Prices items and reads stock and cross-sell data through the remote service, all via the
 * inherited PostData. The single-item price checks wrap the item in a quantity-1 sale line and
 * send a whole transaction. The in-transaction variant appends that line to the caller's
 * transaction only for the call and removes it afterward. The list price checks build one
 * ItemPriceCheckRequest with a numbered line per item, post it, and write each returned price back
 * onto the matching item in the caller's list. That same list is also the return value.
 */
namespace MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Items
{
    using System.Collections.Generic;
    using System.Linq;
    using MelriVik.Omni.Domain.DataModel.Base.Retail;
    using MelriVik.Omni.Domain.DataModel.Base.Requests;
    using MelriVik.Omni.Domain.DataModel.Base.Setup;
    using MelriVik.Omni.Domain.DataModel.Pos.Items;
    using MelriVik.Omni.Domain.DataModel.Pos.Transactions;
    using MelriVik.Omni.Domain.Services.Pos.Items;
    using MelriVik.Omni.Infrastructure.Data.Omniservice.Base;

    /// <summary>
    /// Repository for all Item-related web service operations.
    /// </summary>
    public class ItemRepository : BaseRepository, IRemoteItemRepository, IItemRepository
    {
        /// <summary>
        /// The body holds a one-element request list built from the item and variant, alongside the
        /// store id.
        /// </summary>
        public List<InventoryResponse> RetailItemsInStockGet(string storeId, string terminalId, string itemId, string variantId, int arrivingInStockInDays)
        {
            InventoryRequest request = new InventoryRequest
            {
                ItemId = itemId,
                VariantId = variantId
            };

            const string PATH = "ItemsInStoreGet";
            var body = new { request = new List<InventoryRequest> { request }, storeId };

            return PostData<List<InventoryResponse>>(body, PATH);
        }

        #region IItemRepository Members

        public decimal RetailItemPriceCheck(RetailItem item, Terminal terminal)
        {
            // A fresh transaction holding only the terminal and, below, one sale line of quantity
            // 1 for the item.
            RetailTransaction transaction = new RetailTransaction
            {
                Terminal = terminal
            };

            SaleLine saleLine = new SaleLine
            {
                Item = item,
                Quantity = 1
            };

            transaction.SaleLines.Add(saleLine);

            const string PATH = "ItemPriceCheck";

            var body = new { transaction };

            ItemPriceCheckResponse response = PostData<ItemPriceCheckResponse>(body, PATH);
            // The first line response's Price is returned as the item's price.
            return response.ItemPriceCheckLineResponses.FirstOrDefault().Price;
        }

        /// <summary>
        /// Prices the item in the context of the caller's transaction by adding it there as a sale
        /// line for the duration of the request.
        /// </summary>
        public decimal RetailItemPriceCheckInTransaction(RetailItem item, RetailTransaction transaction)
        {
            string itemId = item.Id;
            // An item with no selected variant is matched below against an empty variant id.
            string variantId = "";

            if (!string.IsNullOrEmpty(item.SelectedVariant?.Id))
            {
                variantId = item.SelectedVariant.Id;                
            }

            transaction.AddSaleLine(item, 1);

            const string PATH = "ItemPriceCheck";

            var body = new { transaction };

            ItemPriceCheckResponse response = PostData<ItemPriceCheckResponse>(body, PATH);
            // Removes the last sale line to undo the addition above, then calls Calculate on the
            // restored transaction.
            transaction.SaleLines.RemoveAt(transaction.SaleLines.Count - 1);
            transaction.Calculate();

            // The whole transaction was sent, so the reply can hold lines for its other sale lines
            // too. Only the line with this exact item and variant pair is used.
            var priceCheckLine = response.ItemPriceCheckLineResponses.FirstOrDefault(x => (x.ItemId == itemId && x.VariantId == variantId));
            return priceCheckLine.Price;
        }

        /// <summary>
        /// Builds one request for all items with no customer or member context. The customer,
        /// member and discount fields are set to empty strings, and the currency factor is fixed at
        /// 1.
        /// </summary>
        public List<RetailItem> RetailItemPriceCheck(List<RetailItem> items, Terminal terminal)
        {
            ItemPriceCheckRequest request = new ItemPriceCheckRequest
            {
                CurrencyCode = terminal.Store.Currency.Id,
                CurrencyFactor = 1,
                CustDiscGroup = string.Empty,
                CustomerId = string.Empty,
                Id = string.Empty,
                MemberCardNo = string.Empty,
                MemberPriceGroupCode = string.Empty,
                StaffId = terminal.Staff.Id,
                StoreId = terminal.Store.Id,
                TerminalId = terminal.Id
            };

            ItemPriceCheckLineRequest lineRequest = null;

            int count = 1;

            foreach (RetailItem item in items)
            {
                lineRequest = new ItemPriceCheckLineRequest();

                //make sure these values are non-null.
                lineRequest.LineType = 0;
                lineRequest.BarcodeId = string.Empty;

                if (item.Barcode != null)
                {
                    lineRequest.BarcodeId = item.Barcode.Id;
                }

                // Every line repeats the store currency that is already set on the request header.
                lineRequest.CurrencyCode = terminal.Store.Currency.Id;
                lineRequest.CurrencyFactor = 1;
                lineRequest.ItemId = item.Id;
                lineRequest.LineNumber = count++;
                lineRequest.Quantity = 1;
                lineRequest.Uom = string.Empty;

                if (item.UnitOfMeasure != null)
                {
                    lineRequest.Uom = item.UnitOfMeasure.Id;
                }

                lineRequest.VariantId = string.Empty;

                if (item.SelectedVariant != null)
                {
                    lineRequest.VariantId = item.SelectedVariant.Id;
                }
                
                request.ItemPriceCheckLineRequests.Add(lineRequest);
            }

            ItemPriceCheckResponse response = new ItemPriceCheckResponse();
            string PATH = "ItemPriceCheck";
            var body = new { request };
            response = PostData<ItemPriceCheckResponse>(body, PATH);

            foreach (ItemPriceCheckLineResponse lineResponse in response.ItemPriceCheckLineResponses)
            {
                // Responses are matched to items by item Id only. If two items share an Id,
                // List.Find returns the first one, so only that item receives the price. A later
                // response with the same Id overwrites it.
                var retailItem = items.Find(candidate => candidate.Id == lineResponse.ItemId);
                if (retailItem != null)
                {
                    retailItem.Price = new Money(lineResponse.Price, lineResponse.CurrencyCode);
                }
            }

            // The caller's list instance is returned with its prices updated in place. Items with
            // no matching response keep their previous Price.
            return items;
        }

        /// <summary>
        /// Uses the same request shape as the terminal overload, but the customer id and member
        /// card number come from the transaction when it has them.
        /// </summary>
        public List<RetailItem> RetailItemPriceCheckInTransaction(List<RetailItem> items, RetailTransaction transaction)
        {
            ItemPriceCheckRequest request = new ItemPriceCheckRequest
            {
                CurrencyCode = transaction.Terminal.Store.Currency.Id,
                CurrencyFactor = 1,
                CustDiscGroup = string.Empty,
                CustomerId = string.Empty
            };

            if (transaction.Customer != null)
            {
                request.CustomerId = transaction.Customer.Id;
            }

            request.Id = string.Empty;
            request.MemberCardNo = string.Empty;
            request.MemberPriceGroupCode = string.Empty;

            if (transaction.LoyaltyContact != null)
            {
                // Only the Id of the loyalty contact's first card is sent.
                request.MemberCardNo = transaction.LoyaltyContact.Cards[0].Id;
            }

            request.StaffId = transaction.Terminal.Staff.Id;
            request.StoreId = transaction.Terminal.Store.Id;
            request.TerminalId = transaction.Terminal.Id;

            ItemPriceCheckLineRequest lineRequest = null;

            int count = 1;

            foreach (RetailItem item in items)
            {
                lineRequest = new ItemPriceCheckLineRequest();

                //make sure these values are non-null.
                lineRequest.LineType = 0;
                lineRequest.BarcodeId = string.Empty;

                if (item.Barcode != null)
                {
                    lineRequest.BarcodeId = item.Barcode.Id;
                }

                lineRequest.CurrencyCode = transaction.Terminal.Store.Currency.Id;
                lineRequest.CurrencyFactor = 1;
                lineRequest.ItemId = item.Id;
                lineRequest.LineNumber = count++;
                lineRequest.Quantity = 1;

                if (item.UnitOfMeasure != null)
                {
                    lineRequest.Uom = item.UnitOfMeasure.Id;
                }

                lineRequest.VariantId = string.Empty;

                if (item.SelectedVariant != null)
                {
                    lineRequest.VariantId = item.SelectedVariant.Id;
                }
                
                request.ItemPriceCheckLineRequests.Add(lineRequest);
            }

            ItemPriceCheckResponse response = new ItemPriceCheckResponse();
            string PATH = "ItemPriceCheck";
            var body = new { request };
            response = PostData<ItemPriceCheckResponse>(body, PATH);

            // Prices are written back as in the terminal overload: the first item with a matching
            // Id is updated in place.
            foreach (ItemPriceCheckLineResponse lineResponse in response.ItemPriceCheckLineResponses)
            {
                var retailItem = items.Find(candidate => candidate.Id == lineResponse.ItemId);
                if (retailItem != null)
                {
                    retailItem.Price = new Money(lineResponse.Price, lineResponse.CurrencyCode);
                }
            }

            return items;
        }

        /// <summary>
        /// Posts the store and item ids and returns the list of item ids the service gives back for
        /// cross-selling.
        /// </summary>
        public List<string> GetCrossSellRetailItemIds(string storeId, string itemId)
        {
            string PATH = "ItemCrossSelling";

            var body = new { storeId, itemId };

            return PostData<List<string>>(body, PATH);
        }
        #endregion
    }
}
