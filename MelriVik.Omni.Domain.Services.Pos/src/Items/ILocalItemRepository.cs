using System.Collections.Generic;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using MelriVik.Omni.Domain.DataModel.Pos.Items;

namespace MelriVik.Omni.Domain.Services.Pos.Items
{
    /// <summary>
    /// The items kept on the device. A look-up that finds nothing gives an UnknownRetailItem.
    /// </summary>
    public interface ILocalItemRepository
    {
        RetailItem GetRetailItemById(string itemId, string uomId);
        RetailItem GetRetailItemByBarcode(string barcode);
        List<RetailItem> RetailItemSearch(string search);
        List<VariantRegistration> GetVariantsByItemId(string itemId);
        UnitOfMeasure UnitOfMeasureGetById(string id);
        List<ItemUnitOfMeasure> ItemUnitOfMeasuresGetByItemId(string itemId);
        List<PLUMenuRetailItem> PluMenuRetailItemsGet();
    }
}
