// Stand-in for the back-office server's sales operations (see Server.cs): calculate, post, refund,
// suspend and recall sales, receipt numbers, receipts and reports, shift entries and e-mailed receipts.
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace OmniServer
{
    public partial class Operations
    {
        private const string AlreadyPosted = "[0099]-The record in table POS Voided Transaction already exists.";

        private readonly List<JObject> shiftEntries = new List<JObject>();

        private void AddTransactions()
        {
            operations["TransactionCalc"] = body => Result(Calculate((JObject)body["retailTransaction"]));
            operations["TransactionRefund"] = body => Result(Calculate(CheckRefund((JObject)body["retailTransaction"])));
            operations["TransactionPost"] = body => Result(Post((JObject)body["retailTransaction"]));
            operations["TransactionPostPreCalc"] = body => Result(Post(Calculate((JObject)body["retailTransaction"])));
            operations["TransactionSuspend"] = body => Result(Suspend((JObject)body["transaction"], (string)body["identifier"]));
            operations["SuspendedTransactionsByStoreId"] = body => Locked(() => data.Suspended.Where(x => Text(x, "Transaction.Terminal.Store.Id") == (string)body["storeId"])
                .Select(x => new JObject { ["Id"] = x["Id"], ["Description"] = x["Description"], ["Date"] = x["Date"], ["Amount"] = x["Amount"] }).ToList());
            operations["TransactionGetSuspended"] = body => Result(Recall((string)body["id"]));
            operations["TransactionByReceiptNumber"] = body => Locked(() => data.Sales
                .FirstOrDefault(x => Text(x, "ReceiptNumber") == (string)body["receiptNumber"] && Text(x, "Terminal.Store.Id") == (string)body["storeId"]));
            operations["GetLastReceiptID"] = body => LastReceiptId((string)body["terminalId"]);
            operations["PrintBuffer"] = body => ReceiptLines(FindSale((string)body["storeId"], (string)body["terminalId"], (string)body["transactionNumber"]));
            operations["PrintReceipt"] = body => PrintReceipt((JObject)body["printerRequest"]);
            operations["EodReport"] = body => Report((JObject)body["eodReportRequest"]);
            operations["ShiftEntry"] = body => Locked(() => { shiftEntries.Add((JObject)body["request"]); return true; });
            operations["EmailReceipt"] = body => ((string)body["mail"] ?? "").Contains('@') && FindSale((string)body["storeid"], (string)body["terminalid"], (string)body["transactionid"]) != null;
            operations["PrintTender"] = body => "Printer " + Text(body, "transaction.TerminalId");
            operations["PrintSettlement"] = body => "Printer " + Text(body, "request.TerminalId");
        }

        private static JObject Result(JObject transaction)
        {
            return new JObject { ["Transaction"] = transaction };
        }

        private T Locked<T>(Func<T> read)
        {
            lock (data)
            {
                return read();
            }
        }

        private static string Text(JToken token, string path)
        {
            return (string)token.SelectToken(path) ?? "";
        }

        private static decimal Round(decimal value)
        {
            return Math.Round(value, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Prices each line from the store's prices (an overridden price is kept) with the tax of
        /// the customer's or else the store's tax group and the item's, takes the line's manual
        /// discount off, and totals the sale; return lines count negative.
        /// </summary>
        private JObject Calculate(JObject sale)
        {
            string storeId = Text(sale, "Terminal.Store.Id");
            var store = data.Rows("Stores").FirstOrDefault(x => Text(x, "Id") == storeId) ?? throw new ServerException("ErrorMessageToUser", "Unknown store " + storeId);
            string taxGroup = Text(sale, "Customer.TaxGroup") == "" ? Text(store, "TaxGroup") : Text(sale, "Customer.TaxGroup");
            decimal net = 0, gross = 0, tax = 0, discounts = 0;
            foreach (JObject line in sale["SaleLines"].Where(x => (bool?)x["Voided"] != true))
            {
                string itemId = Text(line, "Item.Id");
                var item = data.Rows("Items").FirstOrDefault(x => Text(x, "Id") == itemId) ?? throw new ServerException("ErrorMessageToUser", "Item " + itemId + " not found");
                decimal percent = data.Rows("TaxSetups").Where(x => Text(x, "BusinessTaxGroup") == taxGroup && Text(x, "ProductTaxGroup") == Text(item, "TaxItemGroupId"))
                    .Select(x => (decimal)x["TaxPercent"]).FirstOrDefault();
                decimal price = (bool?)line["PriceOverridden"] == true ? (decimal)line.SelectToken("UnitPriceWithTax.Value")
                    : PriceOf(item, storeId, Text(line, "Item.SelectedVariant.Id"), Text(line, "Item.UnitOfMeasure.Id"));
                decimal amount = price * (decimal)line["Quantity"];
                decimal discountPercent = (decimal?)line.SelectToken("ManualDiscount.Percentage") ?? 0;
                decimal discount = Round(discountPercent > 0 ? amount * discountPercent / 100 : (decimal?)line.SelectToken("ManualDiscount.Amount.Value") ?? 0);
                decimal lineGross = Round(amount) - discount;
                decimal lineNet = Round(lineGross / (1 + percent / 100));
                SetMoney(line, "UnitPriceWithTax", price);
                SetMoney(line, "UnitPrice", price / (1 + percent / 100));
                SetMoney(line, "GrossAmount", lineGross);
                SetMoney(line, "NetAmount", lineNet);
                SetMoney(line, "TaxAmount", lineGross - lineNet);
                line["LineDiscount"] = new JObject
                {
                    ["EntryType"] = "Line", ["Percentage"] = discountPercent, ["Amount"] = new JObject { ["Value"] = discount, ["Currency"] = line.SelectToken("GrossAmount.Currency") }
                };
                int sign = (bool?)line["IsReturnLine"] == true ? -1 : 1;
                gross += sign * lineGross;
                net += sign * lineNet;
                tax += sign * (lineGross - lineNet);
                discounts += sign * discount;
            }
            SetMoney(sale, "GrossAmount", gross);
            SetMoney(sale, "NetAmount", net);
            SetMoney(sale, "TaxAmount", tax);
            SetMoney(sale, "TotalDiscount", discounts);
            return sale;
        }

        /// <summary>
        /// The price including tax for the store, the unit (else the item's sales unit) and the
        /// variant; the item's own unit price when the store has none.
        /// </summary>
        private decimal PriceOf(JObject item, string storeId, string variantId, string unitId)
        {
            var price = data.Rows("Prices").FirstOrDefault(x => Text(x, "StoreId") == storeId && Text(x, "ItemId") == Text(item, "Id")
                && Text(x, "VariantId") == variantId && Text(x, "UnitOfMeasureId") == (unitId == "" ? Text(item, "SalseUnitOfMeasure") : unitId));
            return price == null ? (decimal)item["UnitPrice"] : (decimal)price["UnitPriceInclVat"];
        }

        private static void SetMoney(JObject owner, string name, decimal value)
        {
            if (owner[name] is JObject money)
            {
                money["Value"] = value;
            }
            else
            {
                owner[name] = new JObject { ["Value"] = value };
            }
        }

        /// <summary>
        /// A refund names a receipt that was posted here.
        /// </summary>
        private JObject CheckRefund(JObject sale)
        {
            string receipt = Text(sale, "RefundedReceiptNo");
            if (Locked(() => !data.Sales.Any(x => Text(x, "ReceiptNumber") == receipt)))
            {
                throw new ServerException("ErrorMessageToUser", "Receipt " + receipt + " was not posted");
            }
            return sale;
        }

        /// <summary>
        /// Keeps the sale with the terminal's next transaction number, and the next receipt number
        /// when the terminal sent none. The same sale posted twice is refused.
        /// </summary>
        private JObject Post(JObject sale)
        {
            lock (data)
            {
                string terminalId = Text(sale, "Terminal.Id");
                if (data.Sales.Any(x => Text(x, "Id") == Text(sale, "Id")))
                {
                    throw new ServerException("ErrorMessageToUser", AlreadyPosted);
                }
                sale["TransactionNumber"] = (data.Sales.Count(x => Text(x, "Terminal.Id") == terminalId) + 1).ToString();
                if (Text(sale, "ReceiptNumber") == "")
                {
                    string last = LastReceiptId(terminalId);
                    sale["ReceiptNumber"] = terminalId.PadLeft(10, '0') + ((last.Length > 10 ? long.Parse(last.Substring(10)) : 0) + 1).ToString().PadLeft(9, '0');
                }
                sale["Posted"] = true;
                data.Sales.Add((JObject)sale.DeepClone());
                return sale;
            }
        }

        /// <summary>
        /// The highest receipt number posted or suspended on the terminal, empty before the first.
        /// </summary>
        private string LastReceiptId(string terminalId)
        {
            lock (data)
            {
                if (!data.Rows("Terminals").Any(x => Text(x, "Id") == terminalId))
                {
                    throw new ServerException("NoSequenceRecord", "No receipt number sequence for terminal " + terminalId);
                }
                return data.Sales.Concat(data.Suspended.Select(x => (JObject)x["Transaction"])).Where(x => Text(x, "Terminal.Id") == terminalId)
                    .Select(x => Text(x, "ReceiptNumber")).DefaultIfEmpty("").Max(StringComparer.Ordinal);
            }
        }

        private JObject Suspend(JObject sale, string identifier)
        {
            lock (data)
            {
                data.Suspended.Add(new JObject
                {
                    ["Id"] = Text(sale, "Id"),
                    ["Description"] = identifier ?? "",
                    ["Date"] = DateTime.Now,
                    ["Amount"] = (decimal?)sale.SelectToken("GrossAmount.Value") ?? 0,
                    ["Transaction"] = sale.DeepClone()
                });
                return sale;
            }
        }

        /// <summary>
        /// A recalled sale leaves the suspended list; an id with no suspended sale gets no sale.
        /// </summary>
        private JObject Recall(string id)
        {
            lock (data)
            {
                var entry = data.Suspended.FirstOrDefault(x => Text(x, "Id") == id);
                if (entry == null)
                {
                    return null;
                }
                data.Suspended.Remove(entry);
                return (JObject)entry["Transaction"];
            }
        }

        private JObject FindSale(string storeId, string terminalId, string transactionNumber)
        {
            return Locked(() => data.Sales.FirstOrDefault(x => Text(x, "Terminal.Store.Id") == storeId && Text(x, "Terminal.Id") == terminalId && Text(x, "TransactionNumber") == transactionNumber));
        }

        private static JObject PrintLine(int lineType, string text, string transactionNo, int lineNo)
        {
            return new JObject
            {
                ["Text"] = text, ["LineType"] = lineType, ["Width"] = 0, ["Height"] = 0, ["BCPos"] = 0, ["BCType"] = lineType == 1 ? "Code128" : "",
                ["BufferIndex"] = lineNo, ["HostId"] = "", ["PrintedLineNo"] = lineNo, ["PageNo"] = 1, ["ProfileId"] = "", ["SetBackPrinting"] = 0,
                ["StationNo"] = 2, ["TransactionNo"] = transactionNo, ["TransactionType"] = 2
            };
        }

        /// <summary>
        /// The receipt of a posted sale: the logo (left for the client to fill), the store, one
        /// line per sale line, the total and the receipt number as a barcode.
        /// </summary>
        private List<JObject> ReceiptLines(JObject sale)
        {
            if (sale == null)
            {
                throw new ServerException("ErrorMessageToUser", "Sale not found");
            }
            string number = Text(sale, "TransactionNumber");
            var text = new List<string> { data.Rows("Stores").Where(x => Text(x, "Id") == Text(sale, "Terminal.Store.Id")).Select(x => Text(x, "Name")).FirstOrDefault() ?? "" };
            text.AddRange(sale["SaleLines"].Where(x => (bool?)x["Voided"] != true)
                .Select(x => string.Format(CultureInfo.InvariantCulture, "{0} {1:0.##} x {2:0.00} {3:0.00}", Text(x, "Item.Description"), (decimal)x["Quantity"],
                    (decimal)x.SelectToken("UnitPriceWithTax.Value"), (decimal)x.SelectToken("GrossAmount.Value"))));
            text.Add(string.Format(CultureInfo.InvariantCulture, "Total {0:0.00}", (decimal?)sale.SelectToken("GrossAmount.Value") ?? 0));
            var lines = new List<JObject> { PrintLine(2, "0", number, 1) };
            lines.AddRange(text.Select((x, i) => PrintLine(0, x, number, i + 2)));
            lines.Add(PrintLine(1, Text(sale, "ReceiptNumber"), number, text.Count + 2));
            return lines;
        }

        private string PrintReceipt(JObject request)
        {
            ReceiptLines(FindSale(Text(request, "StoreNo"), Text(request, "TerminalNo"), Text(request, "TransactionNo")));
            return "Printer " + Text(request, "TerminalNo");
        }

        /// <summary>
        /// X or Z report of the terminal's posted sales, voided ones left out: their count, totals
        /// and the shift entries (float entries and tender drops).
        /// </summary>
        private List<JObject> Report(JObject request)
        {
            lock (data)
            {
                string terminalId = Text(request, "TerminalNo");
                var sales = data.Sales.Where(x => Text(x, "Terminal.Id") == terminalId && (bool?)x["Voided"] != true).ToList();
                var floats = shiftEntries.Where(x => Text(x, "TerminalNo") == terminalId).ToList();
                var text = new List<string>
                {
                    ((bool)request["IsXReport"] ? "X" : "Z") + " report " + Text(request, "StoreNo") + " " + terminalId + " staff " + Text(request, "StaffId"),
                    "Sales " + sales.Count,
                    string.Format(CultureInfo.InvariantCulture, "Total {0:0.00}", sales.Sum(x => (decimal?)x.SelectToken("GrossAmount.Value") ?? 0)),
                    string.Format(CultureInfo.InvariantCulture, "Tax {0:0.00}", sales.Sum(x => (decimal?)x.SelectToken("TaxAmount.Value") ?? 0)),
                    string.Format(CultureInfo.InvariantCulture, "Float entries {0:0.00}", floats.Where(x => Text(x, "ShiftAction") == "FloatEntry").Sum(x => (decimal)x["Amount"])),
                    string.Format(CultureInfo.InvariantCulture, "Tender drops {0:0.00}", floats.Where(x => Text(x, "ShiftAction") == "DropNoSale").Sum(x => (decimal)x["Amount"]))
                };
                return text.Select((x, i) => PrintLine(0, x, "", i + 1)).ToList();
            }
        }
    }
}
