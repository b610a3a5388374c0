// Stand-in for the back-office server's operations (see Server.cs): each takes the JSON body the
// client posts ({ parameterName: value, ... }) and gives back the reply the client reads.
using Newtonsoft.Json.Linq;

namespace OmniServer
{
    public partial class Operations
    {
        /// <summary>
        /// Replication operation -> table in data.json, which is also the list the response carries.
        /// </summary>
        private static readonly Dictionary<string, string> replication = new Dictionary<string, string>
        {
            ["ReplicateStores"] = "Stores",
            ["ReplicateCurrency"] = "Currencies",
            ["ReplicateCurrencyExchRate"] = "CurrencyExchRates",
            ["ReplicateStoreTenderTypeCurrency"] = "StoreTenderTypeCurrencies",
            ["ReplicateDiscounts"] = "Discounts",
            ["ReplicateItemCategories"] = "ItemCategories",
            ["ReplicateProductGroups"] = "ProductGroups",
            ["ReplicateStaff"] = "Staff",
            ["ReplicateStoreTenderTypes"] = "StoreTenderTypes",
            ["ReplicateTaxSetup"] = "TaxSetups",
            ["ReplicateUnitOfMeasure"] = "UnitOfMeasures",
            ["ReplicatePlu"] = "Plus",
            ["ReplicateExtendedVariantValues"] = "ExtendedVariantValue",
            ["ReplicateItemVariantRegistration"] = "ItemVariantRegistrations",
            ["ReplicateBarcodes"] = "Barcodes",
            ["ReplInvBarcodeMasks"] = "BarcodeMasks",
            ["ReplInvBarcodeMaskSegments"] = "BarcodeMaskSegments",
            ["ReplicateItems"] = "Items",
            ["ReplicateItemUnitOfMeasures"] = "ItemUnitOfMeasures",
            ["ReplicatePrice"] = "Prices",
            ["ReplicateTerminals"] = "Terminals",
            ["ReplicateStaffPermission"] = "Permissions",
            ["ReplicateHierarchy"] = "Hierarchies",
            ["ReplicateHierarchyNode"] = "Nodes",
            ["ReplicateHierarchyLeaf"] = "Leafs",
            ["ReplicateStaffStoreLink"] = "StaffStoreLinks"
        };

        private readonly OmniData data;
        private readonly Dictionary<string, Func<JObject, object>> operations;

        public Operations(OmniData data)
        {
            this.data = data;
            operations = new Dictionary<string, Func<JObject, object>>
            {
                // System settings come whole: the client sends no key.
                ["ReplicateSystemSettings"] = body => new JObject { ["SystemSettings"] = new JArray(data.Rows("SystemSettings")), ["RecordsRemaining"] = 0, ["LastKey"] = "", ["MaxKey"] = "" },
                ["Ping"] = body => "PONG " + DateTime.Now.ToString("s"),
            };
            foreach (var table in replication)
            {
                operations[table.Key] = body => data.Page(table.Value, table.Value, (bool)body["fullReplication"], (string)body["lastKey"], (int)body["batchSize"]);
            }
            AddTransactions();
            AddLookups();
        }

        public object Run(string operation, JObject body)
        {
            if (!operations.TryGetValue(operation, out var run))
            {
                throw new ServerException("UnknownOperation", "Unknown operation " + operation);
            }
            return run(body);
        }
    }
}
