// Stand-in for the back-office server's look-ups (see Server.cs): customers, loyalty contacts and
// their offers and sales, item stock, prices and cross-selling, and images, filtered from its data.
using Newtonsoft.Json.Linq;

namespace OmniServer
{
    public partial class Operations
    {
        private void AddLookups()
        {
            operations["CustomerSearch"] = body => Search(data.Rows("Customers"), (string)body["searchType"], (string)body["searchString"], (int)body["maxNumberOfRowsReturned"]);
            operations["ContactSearch"] = body => Search(data.Rows("LoyaltyContacts"), (string)body["searchType"], (string)body["search"], (int)body["maxNumberOfRowsReturned"]);
            operations["ContactGetByCardId"] = body => ContactByCard((string)body["cardId"], (int)body["numberOfTransactionsReturned"]);
            operations["ContactCreate"] = body => CreateContact((JObject)body["contact"]);
            operations["PublishedOffersGetByCardId"] = body => data.Rows("PublishedOffers")
                .Where(x => (Text(x, "CardId") == "" || Text(x, "CardId") == (string)body["cardId"]) && (string.IsNullOrEmpty((string)body["itemId"]) || Text(x, "ItemId") == (string)body["itemId"])).ToList();
            operations["SalesEntriesGetByCardId"] = body => SalesEntries((string)body["cardId"]).Take((int)body["maxNumberOfEntries"]).ToList();
            operations["SalesEntryGet"] = body => Locked(() => data.Sales.Where(x => Text(x, "ReceiptNumber") == (string)body["entryId"]).Select(SalesEntry).FirstOrDefault());
            operations["ItemsInStoreGet"] = body => data.Rows("Inventory").Where(x => (string.IsNullOrEmpty((string)body["storeId"]) || Text(x, "StoreId") == (string)body["storeId"])
                && body["request"].Any(r => Text(r, "ItemId") == Text(x, "ItemId") && (Text(r, "VariantId") == "" || Text(r, "VariantId") == Text(x, "VariantId")))).ToList();
            operations["ItemPriceCheck"] = body => PriceCheck(body);
            operations["ItemCrossSelling"] = body => data.Rows("CrossSelling").Where(x => Text(x, "ItemId") == (string)body["itemId"]).Select(x => Text(x, "CrossSellingItemId")).ToList();
            operations["ImageGetByMediaId"] = body => data.Rows("Images").FirstOrDefault(x => Text(x, "Id") == (string)body["mediaId"]);
            operations["ImagePrinterLogoGetByStoreId"] = body => data.Rows("Images").FirstOrDefault(x => Text(x, "StoreId") == (string)body["storeId"]);
            operations["ImageGetByItemVariant"] = body => data.Rows("Images")
                .Where(x => Text(x, "ItemId") == (string)body["itemId"] && (string.IsNullOrEmpty((string)body["variantId"]) || Text(x, "VariantId") == (string)body["variantId"]))
                .Take((int)body["imageCount"]).ToList();
        }

        /// <summary>
        /// Customers or loyalty contacts by number/card (exact), e-mail, name or phone (part of
        /// it, any case); "All" matches any of them.
        /// </summary>
        private static List<JObject> Search(List<JObject> rows, string searchType, string search, int max)
        {
            search = (search ?? "").ToLowerInvariant();
            Func<JObject, string, bool> has = (x, path) => x.SelectTokens(path).Any(v => ((string)v ?? "").ToLowerInvariant().Contains(search));
            Func<JObject, bool> match = searchType switch
            {
                "CustomerNo" => x => Text(x, "Id").ToLowerInvariant() == search,
                "CardId" => x => x.SelectTokens("Cards[*].Id").Any(v => (string)v == search),
                "Email" => x => has(x, "Email"),
                "Name" => x => has(x, "Name"),
                "PhoneNumber" or "Phone" => x => has(x, "$..PhoneNumber") || has(x, "$..CellPhoneNumber"),
                _ => x => has(x, "Name") || has(x, "Email") || has(x, "$..PhoneNumber") || x.SelectTokens("Cards[*].Id").Any(v => (string)v == search)
            };
            return rows.Where(match).Take(max).ToList();
        }

        private JObject ContactByCard(string cardId, int sales)
        {
            var contact = (JObject)(data.Rows("LoyaltyContacts").FirstOrDefault(x => x.SelectTokens("Cards[*].Id").Any(v => (string)v == cardId))
                ?? throw new ServerException("UserNotFound", "No member with card " + cardId)).DeepClone();
            contact["SalesEntries"] = new JArray(SalesEntries(cardId).Take(sales));
            return contact;
        }

        /// <summary>
        /// A new member gets the next contact number and card number.
        /// </summary>
        private JObject CreateContact(JObject contact)
        {
            if (data.Rows("LoyaltyContacts").Any(x => Text(x, "Email") != "" && Text(x, "Email") == Text(contact, "Email")))
            {
                throw new ServerException("ErrorMessageToUser", "A member with e-mail " + Text(contact, "Email") + " exists");
            }
            lock (data)
            {
                int count = data.Rows("LoyaltyContacts").Count + 1;
                contact["Id"] = "MC" + count.ToString("00000");
                contact["Cards"] = new JArray(new JObject { ["Id"] = (10020 + count).ToString() });
                data.Add("LoyaltyContacts", contact);
                return contact;
            }
        }

        /// <summary>
        /// The posted sales that carry the member's card, newest first.
        /// </summary>
        private List<JObject> SalesEntries(string cardId)
        {
            return Locked(() => data.Sales.Where(x => x.SelectTokens("LoyaltyContact.Cards[*].Id").Any(v => (string)v == cardId))
                .Reverse().Select(SalesEntry).ToList());
        }

        private JObject SalesEntry(JObject sale)
        {
            return new JObject
            {
                ["Id"] = Text(sale, "ReceiptNumber"),
                ["IdType"] = "Receipt",
                ["StoreName"] = data.Rows("Stores").Where(x => Text(x, "Id") == Text(sale, "Terminal.Store.Id")).Select(x => Text(x, "Name")).FirstOrDefault() ?? "",
                ["DocumentRegTime"] = (DateTime?)sale["EndDateTime"] ?? DateTime.Now,
                ["Lines"] = new JArray(sale["SaleLines"].Where(x => (bool?)x["Voided"] != true).Select(x => new JObject
                {
                    ["ItemDescription"] = Text(x, "Item.Description"), ["VariantDescription"] = Text(x, "Item.SelectedVariant.Dimension1"),
                    ["Quantity"] = x["Quantity"], ["Amount"] = x.SelectToken("GrossAmount.Value"), ["DiscountAmount"] = x.SelectToken("LineDiscount.Amount.Value") ?? 0
                })),
                ["Payments"] = new JArray(sale["TenderLines"].Select(x => new JObject { ["TenderType"] = Text(x, "Payment.TenderType.Id"), ["Amount"] = x.SelectToken("Payment.Amount.Value") })),
                ["TotalNetAmount"] = sale.SelectToken("NetAmount.Value"),
                ["VatAmount"] = sale.SelectToken("TaxAmount.Value"),
                ["TotalAmount"] = sale.SelectToken("GrossAmount.Value"),
                ["TotalDiscount"] = sale.SelectToken("TotalDiscount.Value") ?? 0
            };
        }

        /// <summary>
        /// Prices the lines of a sale ({ transaction }) the way TransactionCalc does, or the lines
        /// of a price check request ({ request }: one line, or a request with its lines).
        /// </summary>
        private JObject PriceCheck(JObject body)
        {
            var lines = new JArray();
            if (body["transaction"] is JObject sale)
            {
                foreach (var line in Calculate(sale)["SaleLines"].Where(x => (bool?)x["Voided"] != true))
                {
                    lines.Add(new JObject { ["ItemId"] = Text(line, "Item.Id"), ["VariantId"] = Text(line, "Item.SelectedVariant.Id"),
                        ["Price"] = line.SelectToken("UnitPriceWithTax.Value"), ["CurrencyCode"] = Text(sale, "Terminal.Store.Currency.Id") });
                }
            }
            else
            {
                var request = (JObject)body["request"];
                foreach (var line in request["ItemPriceCheckLineRequests"] ?? new JArray(request))
                {
                    var item = data.Rows("Items").FirstOrDefault(x => Text(x, "Id") == Text(line, "ItemId")) ?? throw new ServerException("ErrorMessageToUser", "Item " + Text(line, "ItemId") + " not found");
                    lines.Add(new JObject { ["ItemId"] = Text(line, "ItemId"), ["VariantId"] = Text(line, "VariantId"),
                        ["Price"] = PriceOf(item, Text(request, "StoreId"), Text(line, "VariantId"), Text(line, "Uom")), ["CurrencyCode"] = Text(line, "CurrencyCode") });
                }
            }
            return new JObject { ["ItemPriceCheckLineResponses"] = lines };
        }
    }
}
