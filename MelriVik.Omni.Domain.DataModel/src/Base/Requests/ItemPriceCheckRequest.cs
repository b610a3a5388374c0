/*
 * Bundles a price check's context (store, terminal, staff, customer, discount group, member card,
 * price group, currency and factor) with the lines to be priced.
 */
using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Base.Requests
{
    public class ItemPriceCheckRequest
    {
        public string Id { get; set; }
        public string StoreId { get; set; }
        public string TerminalId { get; set; }
        public string StaffId { get; set; }
        public string CustomerId { get; set; }
        public string CustDiscGroup { get; set; }
        public string MemberCardNo { get; set; }
        public string MemberPriceGroupCode { get; set; }
        public string CurrencyCode { get; set; }
        public decimal CurrencyFactor { get; set; }
        public List<ItemPriceCheckLineRequest> ItemPriceCheckLineRequests { get; set; }

        public ItemPriceCheckRequest()
        {
            // Starting with an empty list lets callers add lines straight after construction
            // without a null check.
            ItemPriceCheckLineRequests = new List<ItemPriceCheckLineRequest>();
        }
    }
}
