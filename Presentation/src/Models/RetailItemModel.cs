/*
 * Wraps the item and image services for the point-of-sale screens. Most public methods forward to
 * ItemService or ImagePosService, passing one of the repositories built in the constructor. They
 * catch any exception and turn it into a toast, a dialog or a HandleUIException call, then return
 * a fallback such as null, an empty list, zero, false or an UnknownRetailItem. Item, variant,
 * unit-of-measure and PLU lookups use the local SQLite repository, while stock, price and
 * cross-sell queries use the remote one. Barcode lookups read the current terminal's store from
 * AppData on every call, and AddItemToTransactionByItemBarcode hands a found item on to
 * TransactionModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using MelriVik.Mobile.POS.Core.Domain.Images;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Omni.Domain.DataModel.Base.Base;
using MelriVik.Omni.Domain.DataModel.Base.Requests;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using MelriVik.Omni.Domain.DataModel.Pos.Barcodes;
using MelriVik.Omni.Domain.DataModel.Pos.Items;
using MelriVik.Omni.Domain.DataModel.Pos.Items.SpecialCase;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions.Exceptions;
using MelriVik.Omni.Domain.Services.Pos.Images;
using MelriVik.Omni.Domain.Services.Pos.Items;
using MelriVik.Omni.Domain.Services.Pos.Transactions;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Images;
using Presentation.Utils;
using Infrastructure.Data.SQLite.Pos.Items;
using Infrastructure.Data.SQLite.Pos.Transactions;
using ItemService = MelriVik.Omni.Domain.Services.Pos.Items.ItemService;
using ItemRepository = Infrastructure.Data.SQLite.Pos.Items.ItemRepository;

namespace Presentation.Models
{
    public class RetailItemModel: BaseModel
    {
        private ItemService itemService;
        private ImagePosService imageService;
        private ILocalItemRepository localItemRepository;
        private IRemoteItemRepository remoteItemRepository;
        private IBarcodeMaskRepository barcodeMaskRepository;
        private ILocalTransactionRepository transactionRepository;

        public RetailItemModel(Context context): base(context)
        {
            this.itemService = new ItemService();
            this.imageService = new ImagePosService(new ImagePosRepository());
            // Two repository classes share the name ItemRepository, so both are written with their
            // full namespace here; the using alias at the top resolves the short name only to the
            // SQLite one.
            this.localItemRepository = new Infrastructure.Data.SQLite.Pos.Items.ItemRepository();
            this.remoteItemRepository = new MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Items.ItemRepository();
            this.barcodeMaskRepository = new Infrastructure.Data.SQLite.Pos.Items.BarcodeMaskRepository();
            this.transactionRepository = new Infrastructure.Data.SQLite.Pos.Transactions.TransactionRepository();
        }

        /// <summary>
        /// Returns null, not an empty list, when the search throws. The indicator is switched off
        /// after the catch, so it is cleared whether the search succeeded or was handled as an
        /// error.
        /// </summary>
        public async Task<List<RetailItem>> RetailItemSearch(string query)
        {
            List<RetailItem> items = null;
            ShowIndicator(true);
            try
            {
                items = await this.itemService.RetailItemSearchAsync(this.localItemRepository, query);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex);
            }
            ShowIndicator(false);
            return items;
        }

        /// <summary>
        /// With showErrors false nothing is shown to the user, and the caller must inspect the
        /// returned value itself: null on an exception, or a result that may hold an
        /// UnknownRetailItem.
        /// </summary>
        public async Task<BarcodeLookupResult> GetRetailItemByBarcode(string code, bool showErrors = true)
        {
            BarcodeLookupResult result = null;
            try
            {
                result = await itemService.GetRetailItemByBarcodeAsync(localItemRepository, barcodeMaskRepository, transactionRepository, AppData.TerminalGetCurrent(Context).Store.Id, code);

                // A null result and an UnknownRetailItem both count as not found; the toast
                // formats the item_not_found string with the scanned code.
                if (showErrors && (result == null || result.RetailItem is UnknownRetailItem))
                    ShowToast(string.Format(Context.Resources.GetString(Resource.String.item_not_found), code));
            }
            catch (Exception ex)
            {
                if (showErrors)
                {
                    // Not-found and blocked errors are matched on the inner exception rather than
                    // on ex itself, and any other error goes to HandleUIException.
                    if (GetInnerException(ex) is ItemNotFoundException)
                        ShowDialog(Resource.String.item_not_found);
                    else if (GetInnerException(ex) is ItemBlockedException)
                        ShowDialog(Resource.String.item_blocked);
                    else
                        HandleUIException(ex);
                }
            }
            return result;
        }

        /// <summary>
        /// All-or-nothing lookup: the first code that does not resolve shows one dialog and returns
        /// null, discarding items already found. For codes A, B, C with B unknown, C is never
        /// looked up. An empty codes list returns an empty list.
        /// </summary>
        public async Task<List<BarcodeLookupResult>> GetRetailItemsByBarcodes(List<string> codes)
        {
            var result = new List<BarcodeLookupResult>();
            try
            {
                foreach (var code in codes)
                {
                    // The terminal's store id is read from AppData on each iteration rather than
                    // once before the loop.
                    var lookupResult = await itemService.GetRetailItemByBarcodeAsync(localItemRepository, barcodeMaskRepository, transactionRepository, AppData.TerminalGetCurrent(Context).Store.Id, code);

                    if (lookupResult == null || lookupResult.RetailItem is UnknownRetailItem)
                    {
                        await this.ShowDialogAsync(Resource.String.some_items_not_found);
                        return null;
                    }
                        
                    result.Add(lookupResult);
                }
            }
            catch (Exception ex)
            {
                if (GetInnerException(ex) is ItemBlockedException)
                    ShowDialog(Resource.String.item_blocked);
                else
                    HandleUIException(ex);
                // A blocked item or any other exception also discards partial results, so callers
                // get null for every failure.
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Uses GetRetailItemByBarcode with showErrors left on, so a failed lookup has already been
        /// reported by the time the result is checked.
        /// </summary>
        public async Task AddItemToTransactionByItemBarcode(string code, int qty = 1)
        {
            var result = await GetRetailItemByBarcode(code);

            if (result != null && !(result.RetailItem is UnknownRetailItem))
            {
                // On a TransactionFree terminal the item is found but not added, and the user sees
                // the same not-found toast as for an unknown code. An explicit qty of 1 cannot be
                // told apart from the default, so it still takes result.Qty.
                if (AppData.TerminalGetCurrent(Context).TerminalType != TerminalType.TransactionFree)
                {
                    // Passes the qty argument when the caller sets one; otherwise the quantity from the lookup result.
                    new TransactionModel(Context).AddItemToRetailTransaction(result.RetailItem, result.RetailItem.SelectedVariant, qty != 1 ? qty : result.Qty);
                }
                else
                    ShowToast(string.Format(Context.Resources.GetString(Resource.String.item_not_found), code));
            }
        }

        public async Task<ImageView> ImageGetByRetailItemId(string itemId, string variantId, ImageSize imageSize)
        {
            // A zero height or width is treated as no limit and replaced with int.MaxValue before
            // the request.
            if (imageSize.Height == 0)
                imageSize.Height = int.MaxValue;

            if (imageSize.Width == 0)
                imageSize.Width = int.MaxValue;
            try
            {
                // Requests one image and passes true as the last argument when the network manager
                // reports no connection. A missing image, an image with empty data and any
                // exception all return null.
                var image = (await this.imageService.ImageGetByRetailItemIdAsync(itemId, variantId, imageSize, 1,
                    !AppData.NetworkManagerGetCurrent(Context).IsConnected)).FirstOrDefault();
                if (string.IsNullOrEmpty(image?.Image))
                    return null;

                return image;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// On a not-found, blocked or other error, onError is passed to the dialog or handler. The
        /// method then falls through and returns an UnknownRetailItem for the requested id rather
        /// than null.
        /// </summary>
        public RetailItem GetRetailItemById(string itemId, string uomId, Action onError = null)
        {
            try
            {
                return itemService.GetRetailItemById(localItemRepository, itemId, uomId);
            }
            catch (Exception ex)
            {
                if (GetInnerException(ex) is ItemNotFoundException)
                    ShowDialog(Resource.String.item_not_found, onError);
                else if (GetInnerException(ex) is ItemBlockedException)
                    ShowDialog(Resource.String.item_blocked, onError);
                else
                    HandleUIException(ex, true, null, onError);
            }
            return new UnknownRetailItem(itemId);
        }

        /// <summary>
        /// Queries the remote repository with an empty string as the first argument and the current
        /// terminal's id; returns null after handling an error.
        /// </summary>
        public async Task<List<InventoryResponse>> RetailItemsInStockGet(string itemId, string variantId)
        {
            List<InventoryResponse> inventories = null;
            try
            {
                inventories = await this.itemService.RetailItemsInStockGetAsync(this.remoteItemRepository, string.Empty, AppData.TerminalGetCurrent(Context).Id, itemId, variantId);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex);
            }

            return inventories;
        }

        /// <summary>
        /// Without a transaction, or with an empty one, the price is checked against the terminal;
        /// otherwise it is checked against the current transaction. A handled error returns zero,
        /// which looks the same as a zero price.
        /// </summary>
        public async Task<decimal> ItemPriceCheck(RetailItem retailItem)
        {
            var price = 0.0m;
            try
            {
                if (AppData.Transaction == null || AppData.Transaction.IsEmpty())
                    price = await this.itemService.RetailItemPriceCheckAsync(this.remoteItemRepository, retailItem, AppData.TerminalGetCurrent(Context));
                else
                    price = await this.itemService.RetailItemPriceCheckInTransactionAsync(this.remoteItemRepository, retailItem, AppData.Transaction);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex);                
            }
            return price;
        }

        /// <summary>
        /// Ids come from the remote service, but each item is resolved from the local repository
        /// with an empty unit-of-measure id, and items unknown locally are dropped. If fetching the
        /// ids fails the result is null; if a local lookup throws partway through, the items
        /// gathered so far are returned.
        /// </summary>
        public async Task<List<RetailItem>> GetCrossSellItems(string storeId, string retailItemId)
        {
            List<RetailItem> items = null;
            try
            {
                var crossItems = await this.itemService.GetCrossSellItemIdsAsync(this.remoteItemRepository, storeId, retailItemId);
                items = new List<RetailItem>();
                foreach (var itemId in crossItems)
                {
                    var retailItem = this.itemService.GetRetailItemById(this.localItemRepository, itemId, "");
                    if (!(retailItem is UnknownRetailItem))
                    {
                        items.Add(retailItem);
                    }
                }
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex);
            }

            return items;
        }

        /// <summary>
        /// Handled errors yield an empty list, so callers do not need a null check.
        /// </summary>
        public List<VariantRegistration> GetVariantsByItemId(string itemId)
        {
            try
            {
                return itemService.GetVariantsByItemId(localItemRepository, itemId);
            }
            catch (Exception ex)
            {
                HandleUIException(ex);
            }
            return new List<VariantRegistration>();
        }

        /// <summary>
        /// True only for a non-null, non-empty variant list; a handled error gives false.
        /// </summary>
        public bool RetailItemHasVariant(string itemId)
        {
            try
            {
                var variants = itemService.GetVariantsByItemId(localItemRepository, itemId);
                return variants != null && variants.Count > 0;
            }
            catch (Exception ex)
            {
                HandleUIException(ex);
            }
            return false;
        }

        /// <summary>
        /// Returns null when the lookup throws.
        /// </summary>
        public UnitOfMeasure UnitOfMeasureGetById(string id)
        {
            UnitOfMeasure unitOfMeasure = null;
            try
            {
                unitOfMeasure = itemService.UnitOfMeasureGetById(localItemRepository, id);
            }
            catch (Exception ex)
            {
                HandleUIException(ex);
            }
            return unitOfMeasure;
        }

        /// <summary>
        /// Handled errors yield an empty list instead of null.
        /// </summary>
        public List<ItemUnitOfMeasure> ItemUnitOfMeasuresGetByItemId(string itemId)
        {
            try
            {
                return itemService.ItemUnitOfMeasuresGetByItemId(localItemRepository, itemId);
            }
            catch (Exception ex)
            {
                HandleUIException(ex);
            }
            return new List<ItemUnitOfMeasure>();
        }

        /// <summary>
        /// Returns null after handling an error.
        /// </summary>
        public async Task<List<PLUMenuRetailItem>> GetPluMenuRetailItems()
        {
            List<PLUMenuRetailItem> pluMenuRetailItems = null;
            try
            {
                pluMenuRetailItems = await itemService.PluMenuRetailItemsGetAsync(localItemRepository);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex);
            }

            return pluMenuRetailItems;
        }
    }
}
