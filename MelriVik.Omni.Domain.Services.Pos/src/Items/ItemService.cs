/*
 * Offers item look-ups for the POS screens through repositories that are passed into each call
 * rather than kept in fields. Most methods forward to a repository, and the async ones run the
 * synchronous call on a task through Task.Run. Barcode look-up is the one method with logic of its
 * own. A direct barcode match wins. Otherwise a barcode mask splits the code into fixed-length
 * segments that give the item, a quantity or a price. A price becomes a quantity by dividing it by
 * the item's store price.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Omni.Domain.DataModel.Base.Requests;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using MelriVik.Omni.Domain.DataModel.Pos.Barcodes;
using MelriVik.Omni.Domain.DataModel.Pos.Items;
using MelriVik.Omni.Domain.DataModel.Pos.Items.SpecialCase;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions;
using MelriVik.Omni.Domain.Services.Pos.Transactions;

namespace MelriVik.Omni.Domain.Services.Pos.Items
{
    /// <summary>
    /// The repositories are handed in with each call.
    /// </summary>
    public class ItemService
    {
        public RetailItem GetRetailItemById(ILocalItemRepository repository, string itemId, string uomId)
        {
            return repository.GetRetailItemById(itemId, uomId);
        }

        public async Task<List<RetailItem>> RetailItemSearchAsync(ILocalItemRepository repository, string search)
        {
            return await Task.Run(() => repository.RetailItemSearch(search));
        }

        /// <summary>
        /// A barcode of an item gives that item, quantity 1. Otherwise a barcode mask whose prefix
        /// the code starts with is read segment by segment: the item segment gives the item, a
        /// quantity segment the quantity, and a price segment the quantity that price buys at the
        /// item's price in the store. An UnknownRetailItem when neither finds an item.
        /// </summary>
        public BarcodeLookupResult GetRetailItemByBarcode(ILocalItemRepository itemRepository, IBarcodeMaskRepository barcodeMaskRepository,
            ILocalTransactionRepository transactionRepository, string storeId, string code)
        {
            // A direct barcode match comes first, and a mask is looked up only when that gives an
            // UnknownRetailItem.
            var item = itemRepository.GetRetailItemByBarcode(code);
            var mask = item is UnknownRetailItem ? barcodeMaskRepository.GetBarcodeMask(code) : null;
            // When there is a known item or no fitting mask, the direct result is returned with
            // quantity 1. That result may still be an UnknownRetailItem.
            if (mask == null)
            {
                return new BarcodeLookupResult { RetailItem = item, Qty = 1 };
            }

            // The item starts as unknown for the whole code. A mask with no item segment, or a
            // code too short to reach it, still returns UnknownRetailItem.
            var result = new BarcodeLookupResult { RetailItem = new UnknownRetailItem(code), Qty = 1 };
            decimal? price = null;
            var position = 0;
            // Segments are read in Number order and laid end to end from the start of the code.
            // For example, lengths 2, 5 and 5 take the characters at positions 0-1, 2-6 and 7-11.
            foreach (var segment in mask.Segments.OrderBy(x => x.Number))
            {
                // A segment running past the end of the code stops the loop, and the segments
                // already read keep their values.
                if (position + segment.Length > code.Length)
                {
                    break;
                }
                var part = code.Substring(position, segment.Length);
                position += segment.Length;
                switch (segment.SegmentType)
                {
                    case BarcodeSegmentType.Item:
                        // Leading zeros are stripped before the id look-up, so 00123 looks up item
                        // 123.
                        result.RetailItem = itemRepository.GetRetailItemById(part.TrimStart('0'), string.Empty);
                        break;
                    case BarcodeSegmentType.Quantity:
                        // The digits are scaled by the segment's decimals. For example, 01250 with
                        // 3 decimals gives 1.250. decimal.Parse throws FormatException when the
                        // part is not a number.
                        result.Qty = decimal.Parse(part) / (decimal)Math.Pow(10, segment.Decimals);
                        break;
                    case BarcodeSegmentType.Price:
                        // The price is held for now, because it can only become a quantity once
                        // the item is known after the loop.
                        price = decimal.Parse(part) / (decimal)Math.Pow(10, segment.Decimals);
                        break;
                }
            }

            // A price becomes a quantity only for a found item. Otherwise the quantity segment's
            // value, or 1, stands.
            if (price.HasValue && !(result.RetailItem is UnknownRetailItem))
            {
                var itemPrice = transactionRepository.GetItemPrice(storeId, result.RetailItem.Id, string.Empty, string.Empty, string.Empty, string.Empty);
                // A zero store price leaves the quantity as it is and avoids dividing by zero.
                if (itemPrice != 0)
                {
                    // The result is rounded to three places. For example, a price of 5.00 at an
                    // item price of 3.00 gives 1.667.
                    result.Qty = Math.Round(price.Value / itemPrice, 3);
                }
            }
            return result;
        }

        public async Task<BarcodeLookupResult> GetRetailItemByBarcodeAsync(ILocalItemRepository itemRepository, IBarcodeMaskRepository barcodeMaskRepository,
            ILocalTransactionRepository transactionRepository, string storeId, string code)
        {
            return await Task.Run(() => GetRetailItemByBarcode(itemRepository, barcodeMaskRepository, transactionRepository, storeId, code));
        }

        public List<VariantRegistration> GetVariantsByItemId(ILocalItemRepository repository, string itemId)
        {
            return repository.GetVariantsByItemId(itemId);
        }

        public UnitOfMeasure UnitOfMeasureGetById(ILocalItemRepository repository, string id)
        {
            return repository.UnitOfMeasureGetById(id);
        }

        public List<ItemUnitOfMeasure> ItemUnitOfMeasuresGetByItemId(ILocalItemRepository repository, string itemId)
        {
            return repository.ItemUnitOfMeasuresGetByItemId(itemId);
        }

        public async Task<List<PLUMenuRetailItem>> PluMenuRetailItemsGetAsync(ILocalItemRepository repository)
        {
            return await Task.Run(() => repository.PluMenuRetailItemsGet());
        }

        /// <summary>
        /// Stock in other stores too: the back office looks at every store when storeId is empty.
        /// </summary>
        public async Task<List<InventoryResponse>> RetailItemsInStockGetAsync(IRemoteItemRepository repository, string storeId, string terminalId,
            string itemId, string variantId)
        {
            return await Task.Run(() => repository.RetailItemsInStockGet(storeId, terminalId, itemId, variantId, 0));
        }

        public async Task<decimal> RetailItemPriceCheckAsync(IRemoteItemRepository repository, RetailItem item, Terminal terminal)
        {
            return await Task.Run(() => repository.RetailItemPriceCheck(item, terminal));
        }

        public async Task<decimal> RetailItemPriceCheckInTransactionAsync(IRemoteItemRepository repository, RetailItem item, RetailTransaction transaction)
        {
            return await Task.Run(() => repository.RetailItemPriceCheckInTransaction(item, transaction));
        }

        public async Task<IEnumerable<string>> GetCrossSellItemIdsAsync(IRemoteItemRepository repository, string storeId, string itemId)
        {
            return await Task.Run(() => repository.GetCrossSellRetailItemIds(storeId, itemId));
        }
    }
}
