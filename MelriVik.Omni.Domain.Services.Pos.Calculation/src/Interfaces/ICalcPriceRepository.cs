/*
 * Contract for fetching an item's price by store, sales type, currency, variant, unit and date.
 */
using System;
using MelriVik.Omni.Domain.DataModel.Base.Replication;

namespace MelriVik.Omni.Domain.Services.Pos.Calculation.Interfaces
{
    public interface ICalcPriceRepository
    {  
        ReplPrice PriceGetByCodes(string storeId, int salesType, string itemId, string curId, string varId, string uomId,
                        DateTime dateValid);
    }
}
