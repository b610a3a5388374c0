/*
 * Prints POS receipts from an Android screen model, either on a device printer held in the shared
 * AppData.Printer slot or by asking the transaction service to print through a remote repository.
 * The SelectedPrinter preference decides the path: any type other than NavPrint is a mobile
 * printer and goes through InitPrinter, ConnectPrinter and the printer's PrintReceipt, while
 * NavPrint goes to the service. Capability queries build a printer only long enough to read one
 * property and then clear the slot. The public print methods show a progress dialog and, on
 * failure, a retry dialog that calls the same method again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Infrastructure.Data.SQLite.Pos.Transactions;
using Infrastructure.Devices.Printer.Base;
using Infrastructure.Devices.Printer.EpsonEpos;
using Infrastructure.Devices.Printer.LinkOS;
using MelveDex.Factory.Droid;
using MelriVik.Omni.Domain.DataModel.Base.ExtendedVariants;
using MelriVik.Omni.Domain.DataModel.Base.Printer;
using MelriVik.Omni.Domain.DataModel.Pos.Log;
using MelriVik.Omni.Domain.DataModel.Pos.Payments;
using MelriVik.Omni.Domain.DataModel.Pos.TenderTypes;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions.Calculators;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions.DiscountOffers;
using MelriVik.Omni.Domain.Services.Pos.Transactions;
using MelriVik.Omni.Domain.Services.Pos.Transactions.Calculators;
using MelriVik.Omni.GUIExtensions.Android.Dialog;
using Presentation.Dialogs;
using Presentation.Models;
using Presentation.Utils;
using PreferenceUtils = Presentation.Utils.Utils.PreferenceUtils;

namespace Presentation.Models
{
    /// <summary>
    /// Holds one TransactionService over a local TransactionRepository and one remote repository
    /// from the Omniservice layer; both are created per model instance and passed into every
    /// service print call.
    /// </summary>
    public class PrintModel : BaseModel
    {
        private TransactionService transactionService;
        /// <summary>
        /// Passed as the first argument to each TransactionService print call, so service-side
        /// printing and print-buffer reads go through the remote repository.
        /// </summary>
        private IRemoteTransactionRepository remoteTransactionRepository;

        public PrintModel(Context context) : base(context, null, true)
        {
            transactionService = new TransactionService(new TransactionRepository());
            remoteTransactionRepository = new MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Transactions.TransactionRepository();
        }

        /// <summary>
        /// Builds a printer only when the shared slot is empty; if a printer already exists,
        /// selectedPrinter is ignored, so callers that switch type must call ClearPrinter first.
        /// Types with no branch here, such as NavPrint or PinPadPrinter, leave the slot null.
        /// </summary>
        private void InitPrinter(Context context, PrinterTypes selectedPrinter)
        {
            if (AppData.Printer == null)
            {
                if (selectedPrinter == PrinterTypes.PedPrinter)
                {
                    AppData.Printer = new Infrastructure.Devices.Printer.PedPrinter.Printer(AppData.SettingsService.GetEaManagement());
                }
                else if (selectedPrinter == PrinterTypes.LinkOSWifi)
                {
                    // The print width comes from preferences and falls back to 48 when the key has
                    // never been stored.
                    AppData.Printer = new Infrastructure.Devices.Printer.LinkOS.Printer(PrinterConnectionTypes.Bluetooth, PreferenceUtils.GetInt(context, "PrinterPrintWidth", 48));
                }
                else if (selectedPrinter == PrinterTypes.LinkOSTCP)
                {
                    AppData.Printer = new Infrastructure.Devices.Printer.LinkOS.Printer(PrinterConnectionTypes.Tcp, PreferenceUtils.GetInt(context, "PrinterPrintWidth", 48));
                }
                else if (selectedPrinter == PrinterTypes.Epson_EPOS_Mobile)
                {
                    // Model and language are stored in preferences as ints and cast straight to
                    // the enums; the same pair is read by all three Epson and UPOS branches.
                    PrinterModels printerModel = (PrinterModels)PreferenceUtils.GetInt(Context, "PrinterModel");
                    PrinterLanguages printerLanguage = (PrinterLanguages)PreferenceUtils.GetInt(Context, "PrinterLanguage");
                    AppData.Printer = new Infrastructure.Devices.Printer.EpsonEpos.EposPrinter(context.ApplicationContext, PrinterConnectionTypes.Bluetooth, printerModel, printerLanguage);
                }
                else if (selectedPrinter == PrinterTypes.Epson_EPOS_TCP)
                {
                    PrinterModels printerModel = (PrinterModels)PreferenceUtils.GetInt(Context, "PrinterModel");
                    PrinterLanguages printerLanguage = (PrinterLanguages)PreferenceUtils.GetInt(Context, "PrinterLanguage");
                    AppData.Printer = new Infrastructure.Devices.Printer.EpsonEpos.EposPrinter(context.ApplicationContext, PrinterConnectionTypes.Tcp, printerModel, printerLanguage);
                }
                else if (selectedPrinter == PrinterTypes.Seltetec_UPOS)
                {
                    PrinterModels printerModel = (PrinterModels)PreferenceUtils.GetInt(Context, "PrinterModel");
                    PrinterLanguages printerLanguage = (PrinterLanguages)PreferenceUtils.GetInt(Context, "PrinterLanguage");
                    AppData.Printer = new Infrastructure.Devices.Printer.Seltetec.UposPrinter(context.ApplicationContext, printerModel, printerLanguage);
                }
            }
        }

        /// <summary>
        /// Chooses the argument for Connect from the printer's connection type: a font path for
        /// Internal printers with the SytaRen_PAX accessory or for Com printers, no argument for
        /// other Internal printers, the stored address for Bluetooth and the stored IP address for
        /// Tcp. Any other connection type returns false without connecting. AppData.Printer must
        /// already be set.
        /// </summary>
        private async Task<bool> ConnectPrinter()
        {
            bool connected = false;
            if (AppData.Printer.ConnectionType == PrinterConnectionTypes.Internal)
            {
                // The accessory setting only matters for Internal printers; it switches between
                // connecting with a font path and connecting with no argument.
                if ((ExternalAccessoryType)PreferenceUtils.GetInt(Context, "SelectedExternalAccessory") == ExternalAccessoryType.SytaRen_PAX)
                {
                    var fontPath = PreferenceUtils.GetString(Context, "SytaRenFontPath");
                    connected = await AppData.Printer.Connect(fontPath);
                }
                else
                {
                    connected = await AppData.Printer.Connect();
                }
            }
            else if (AppData.Printer.ConnectionType == PrinterConnectionTypes.Bluetooth)
            {
                var bluetoothAddress = PreferenceUtils.GetString(Context, "PrinterBluetoothAddress");
                connected = await AppData.Printer.Connect(bluetoothAddress);
            }
            else if (AppData.Printer.ConnectionType == PrinterConnectionTypes.Tcp)
            {
                var ipAdress = PreferenceUtils.GetString(Context, "PrinterIpAddress");
                connected = await AppData.Printer.Connect(ipAdress);
            }
            else if (AppData.Printer.ConnectionType == PrinterConnectionTypes.Com)
            {
                var fontPath = PreferenceUtils.GetString(Context, "SytaRenFontPath");
                connected = await AppData.Printer.Connect(fontPath);
            }

            return connected;
        }

        /// <summary>
        /// Creates a printer of the given type just to read UsesPrinterWidth, then disconnects and
        /// releases it. If a printer was already held, InitPrinter keeps it, so that instance is
        /// the one queried and then cleared.
        /// </summary>
        public bool PrinterUsesPrintWidth(PrinterTypes type, Context context)
        {
            InitPrinter(context, type);
            if (AppData.Printer == null)
            {
                return false;
            }
            bool usesWitdth = AppData.Printer.UsesPrinterWidth;

            ClearPrinter();
            return usesWitdth;
        }

        /// <summary>
        /// Disconnects before nulling the slot so the next InitPrinter builds a fresh instance for
        /// whatever type is then selected; does nothing when no printer is held.
        /// </summary>
        public void ClearPrinter()
        {
            if (AppData.Printer != null)
            {
                AppData.Printer.Disconnect();
                AppData.Printer = null;
            }
        }

        /// <summary>
        /// Falls back to Internal when no printer can be built for the type, so callers always get
        /// a connection type.
        /// </summary>
        public PrinterConnectionTypes PrinterConnectionType(PrinterTypes type, Context context)
        {
            InitPrinter(context, type);
            if (AppData.Printer == null)
            {
                return PrinterConnectionTypes.Internal;
            }
            PrinterConnectionTypes connectionType = AppData.Printer.ConnectionType;
            ClearPrinter();
            return connectionType;
        }

        /// <summary>
        /// Returns null rather than an empty list when the type has no printer class here;
        /// PrinterLanguages below behaves the same way.
        /// </summary>
        public List<PrinterModels> PrinterModels(PrinterTypes type, Context context)
        {
            InitPrinter(context, type);
            if (AppData.Printer == null)
            {
                return null;
            }
            List<PrinterModels> models = AppData.Printer.PrinterModels;
            ClearPrinter();
            return models;
        }

        public List<PrinterLanguages> PrinterLanguages(PrinterTypes type, Context context)
        {
            InitPrinter(context, type);
            if (AppData.Printer == null)
            {
                return null;
            }
            List<PrinterLanguages> languages = AppData.Printer.PrinterLanguages;
            ClearPrinter();
            return languages;
        }

        /// <summary>
        /// Prints one payment's merchant or customer receipt and returns the printer name reported
        /// by the service, which is only set on the NavPrint path; the mobile path returns an empty
        /// string even on success. On failure the user may retry, which re-runs the whole method
        /// with its own progress dialog, or cancel, which returns an empty string.
        /// </summary>
        public async Task<string> PrintTenderLineReceipt(PaymentLine tenderLine, bool printAsCopy, ReceiptType receiptType)
        {
            string printerName = string.Empty;

            PosProgressDialog progressDialog = new PosProgressDialog(Context);
            progressDialog.SetMessage(Context.GetString(Resource.String.PrintReceipt));
            progressDialog.Show();

            try
            {
                if (IsMobilePrinter())
                {
                    bool printed = true;

                    if (receiptType == ReceiptType.Merchant)
                    {
                        // The receipt text is looked up by key; when the key is missing the null
                        // list makes Print return true, so nothing prints and no error is raised.
                        printed = await Print(tenderLine.Payment.ReceiptInfo.FirstOrDefault(x => x.Key == "MerchantReceiptInfo")?.Value);
                    }
                    if (receiptType == ReceiptType.Customer)
                    {
                        printed = await Print(tenderLine.Payment.ReceiptInfo.FirstOrDefault(x => x.Key == "CustomerReceiptInfo")?.Value);
                    }

                    // A failed mobile print is turned into an exception only to reach the shared
                    // retry dialog in the catch block.
                    if (!printed)
                    {
                        throw new Exception();
                    }
                }
                else
                {
                    // ReceiptType has two values, so exactly one of these flags is true.
                    bool printCustomerReceipt = receiptType == ReceiptType.Customer;
                    bool printMerchantReceipt = receiptType == ReceiptType.Merchant;

                    printerName = await transactionService.PrintTenderReceiptAsync(remoteTransactionRepository, tenderLine, printAsCopy, printCustomerReceipt, printMerchantReceipt);
                }
            }
            catch (Exception)
            {
                AsyncDialog dialog = new AsyncDialog(Context);
                dialog.SetMessage(Context.GetString(Resource.String.PrintFailed))
                            .SetPositiveButton(Resource.String.retry)
                            .SetNegativeButton(Resource.String.cancel);

                if (await dialog.Show() == AsyncDialog.PosDialogResult.Yes)
                {
                    // The recursive call shows its own progress dialog; this one stays open until
                    // that call returns and is then dismissed below.
                    printerName = await PrintTenderLineReceipt(tenderLine, printAsCopy, receiptType);
                }
                else
                {
                    printerName = string.Empty;
                }
            }

            progressDialog.Dismiss();

            return printerName;
        }

        /// <summary>
        /// Prints the chosen receipt for each payment in order. Any failure stops the loop, and a
        /// retry restarts the whole list, so receipts that already printed print again. On the
        /// NavPrint path the returned name is the one from the last service call.
        /// </summary>
        public async Task<string> PrintTenderLineReceipts(List<PaymentLine> tenderLines, bool printAsCopy, ReceiptType receiptType)
        {
            string printerName = string.Empty;

            PosProgressDialog progressDialog = new PosProgressDialog(Context);
            progressDialog.SetMessage(Context.GetString(Resource.String.PrintReceipt));
            progressDialog.Show();

            try
            {
                // IsMobilePrinter is re-read for every payment, so the path follows the preference
                // at the moment each line prints.
                foreach (var tenderLine in tenderLines)
                {
                    if (IsMobilePrinter())
                    {
                        if (receiptType == ReceiptType.Merchant)
                        {
                            if (!await Print(tenderLine.Payment.ReceiptInfo.FirstOrDefault(x => x.Key == "MerchantReceiptInfo")?.Value))
                            {
                                throw new Exception();
                            }
                        }
                        if (receiptType == ReceiptType.Customer)
                        {
                            if (!await Print(tenderLine.Payment.ReceiptInfo.FirstOrDefault(x => x.Key == "CustomerReceiptInfo")?.Value))
                            {
                                throw new Exception();
                            }
                        }
                    }
                    else
                    {
                        if (receiptType == ReceiptType.Merchant)
                        {
                            printerName = await transactionService.PrintTenderReceiptAsync(remoteTransactionRepository, tenderLine, printAsCopy, false, true);
                        }
                        if (receiptType == ReceiptType.Customer)
                        {
                            printerName = await transactionService.PrintTenderReceiptAsync(remoteTransactionRepository, tenderLine, printAsCopy, true, false);
                        }
                    }
                }
            }
            catch (Exception)
            {
                AsyncDialog dialog = new AsyncDialog(Context);
                dialog.SetMessage(Context.GetString(Resource.String.PrintFailed))
                    .SetPositiveButton(Resource.String.retry)
                    .SetNegativeButton(Resource.String.cancel);

                if (await dialog.Show() == AsyncDialog.PosDialogResult.Yes)
                {
                    printerName = await PrintTenderLineReceipts(tenderLines, printAsCopy, receiptType);
                }
                else
                {
                    printerName = string.Empty;
                }
            }

            progressDialog.Dismiss();

            return printerName;
        }

        /// <summary>
        /// Prints the payment receipts and the transaction receipt for a finished sale. The result
        /// is true in every path that returns: failures are logged and shown in a dialog, and a
        /// cancelled retry still returns true, so callers cannot use the result to detect a failed
        /// print.
        /// </summary>
        public async Task<bool> PrintTransactionReceipt(RetailTransaction transaction, bool printOffline)
        {
            bool printPaymentReceipt;
            bool printMerchantPaymentReceiptCopy;
            // One preference drives both flags, so payment receipts and merchant copies are either
            // both printed or both skipped.
            if (PreferenceUtils.GetBool(Context, "PrinterPrintReceiptsWithTransactionReceipt"))
            {
                printPaymentReceipt = true;
                printMerchantPaymentReceiptCopy = true;
            }
            else
            {
                printPaymentReceipt = false;
                printMerchantPaymentReceiptCopy = false;
            }

            PosProgressDialog progressDialog = new PosProgressDialog(Context);
            progressDialog.SetMessage(Context.Resources.GetString(Resource.String.PrintingReceipt));
            progressDialog.Show();

            try
            {
                if (IsMobilePrinter())
                {
                    if (printPaymentReceipt)
                    {
                        foreach (var tenderLine in transaction.TenderLines)
                        {
                            // Only EFT payments carry terminal receipt text here; other tender
                            // types are skipped.
                            if (tenderLine.Payment.TenderType.Function == TenderTypeFunction.EftPayment) // Print only for EFT payments.
                            {
                                // Entries are read by position, not by key: index 0 is printed as
                                // the payment receipt and index 1 as the merchant copy, so an EFT
                                // payment with fewer entries throws and ends in the retry dialog.
                                if (!await Print(tenderLine.Payment.ReceiptInfo[0].Value))
                                {
                                    throw new Exception();
                                }
                            }
                        }
                    }
                    if (printMerchantPaymentReceiptCopy)
                    {
                        foreach (var tenderLine in transaction.TenderLines)
                        {
                            if (tenderLine.Payment.TenderType.Function == TenderTypeFunction.EftPayment) // Print only for EFT payments.
                            {
                                if (!await Print(tenderLine.Payment.ReceiptInfo[1].Value))
                                {
                                    throw new Exception();
                                }
                            }
                        }
                    }
                    // The offline template is used when the caller asks for it or when no network
                    // connection is reported; otherwise the receipt comes ready-formatted from the
                    // service's print buffer.
                    if(printOffline || !AppData.NetworkManagerGetCurrent(Context).IsConnected)
                    {
                        await PrintOfflineReceipt(transaction);
                    }
                    else
                    {
                        // Each inner list from the buffer is sent as its own print job, and the
                        // first failed job stops the rest.
                        var printLines = await transactionService.PrintBufferAsync(remoteTransactionRepository, transaction.Terminal.Store.Id, transaction.Terminal.Id, transaction.TransactionNumber);
                        foreach (List<PrintLine> line in printLines)
                        {
                            if (!await Print(line))
                            {
                                throw new Exception();
                            }
                        }
                    }
                }
                else
                {
                    await transactionService.PrintReceiptAsync(remoteTransactionRepository,
                                                               transaction.Terminal.Store.Id,
                                                               transaction.Terminal.Id,
                                                               transaction.TransactionNumber,
                                                               printPaymentReceipt,
                                                               printMerchantPaymentReceiptCopy);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged before the dialog, so a failure is recorded even when
                // the user cancels.
                Logger.Log(LogLevel.Error, ex);
                AsyncDialog dialog = new AsyncDialog(Context);
                dialog.SetMessage(Resource.String.PrintReceiptFailed);
                dialog.SetPositiveButton(Resource.String.retry);
                dialog.SetNegativeButton(Resource.String.cancel);

                if (await dialog.Show() == AsyncDialog.PosDialogResult.Yes)
                {
                    // The retry passes transaction.OfflinePosted as the offline flag instead of
                    // the caller's printOffline value, so a retry can switch between offline and
                    // buffer printing.
                    return await PrintTransactionReceipt(transaction, transaction.OfflinePosted);
                }
            }
            finally
            {
                progressDialog.Dismiss();
            }

            return true;
        }

        /// <summary>
        /// Any selected type other than NavPrint counts as mobile, including PinPadPrinter, which
        /// Print shows in a dialog instead of sending to a device.
        /// </summary>
        private bool IsMobilePrinter()
        {
            return (PrinterTypes)PreferenceUtils.GetInt(Context, "SelectedPrinter") != PrinterTypes.NavPrint;
        }

        /// <summary>
        /// Sends the report lines straight to Print with no progress or retry dialog; false means
        /// the printer could not connect or print.
        /// </summary>
        public async Task<bool> PrintXZReport(List<PrintLine> xzreport)
        {
            return await Print(xzreport);
        }

        /// <summary>
        /// Wraps each string as a right-trimmed FontA normal-size text line and adds a trailing new
        /// line. A null list returns true. One string gives two lines and gets past the one-line
        /// check in the next Print, while an empty list gives a single new line and prints nothing.
        /// </summary>
        private async Task<bool> Print(List<string> textList)
        {
            if (textList == null)
            {
                return true;
            }

            List<PrintLine> printLines = new();
            foreach (var text in textList)
            {
                printLines.Add(new PrintLine
                {
                    Text = text.TrimEnd(),
                    FontType = FontType.FontA,
                    FontSize = FontSize.Normal
                });
            }
            // Add new line as last
            printLines.Add(new PrintLine
            {
                LineType = PrintLineType.NewLine
            });
            return await Print(printLines);
        }

        /// <summary>
        /// Sends lines to the selected printer, connecting first when needed, and returns whether
        /// the printer reported success. Lists that are null or have one line or fewer return true
        /// without printing. The printer is left connected in AppData.Printer, so later calls reuse
        /// the same connection.
        /// </summary>
        private async Task<bool> Print(List<PrintLine> printLines)
        {
            if (printLines == null || printLines.Count <= 1)
            {
                return true;
            }

            bool success = true;

            try
            {
                var printerType = (PrinterTypes)PreferenceUtils.GetInt(Context, "SelectedPrinter");
                InitPrinter(Context, printerType);

                bool print = true;

                // The pin-pad type has no device path here; the receipt is shown as dialog text
                // instead. Images become a placeholder, barcodes show their text, and other line
                // types such as new lines add nothing. The method returns true after the user
                // presses OK.
                if (printerType == PrinterTypes.PinPadPrinter)
                {
                    string text = "";
                    printLines.ForEach(x =>
                    {
                        if (x.LineType == PrintLineType.Text)
                            text += x.Text.TrimEnd() + Environment.NewLine;
                        else if (x.LineType == PrintLineType.Image)
                            text += "***IMAGE***" + Environment.NewLine;
                        else if (x.LineType == PrintLineType.Barcode)
                            text += "***BARCODE:" + x.Text + "***" + Environment.NewLine;
                    });
                    AsyncDialog dialog = new AsyncDialog(Context);
                    dialog.SetMessage(text.TrimEnd());
                    dialog.SetPositiveButton(Resource.String.ok);
                    await dialog.Show();
                    success = true;
                    return success;
                }

                // Connects only when the held printer reports it is not connected; a failed
                // connect skips printing and returns false.
                if (!await AppData.Printer.IsConnected())
                {
                    print = await ConnectPrinter();
                }

                if (print)
                {
                    success = await AppData.Printer.PrintReceipt(printLines);
                }
                else
                {
                    success = false;
                }
            }
            catch (Exception ex)
            {
                // Any exception from setup, connection or printing is passed to the base model's
                // UI handler and reported as false rather than thrown.
                await HandleUIExceptionAsync(ex);
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Builds a receipt from the Receipt section of the PrintTemplates system setting by
        /// replacing bracketed tokens with transaction values, formats each template line to text
        /// and prints the lines through the string overload. It returns true once printing is
        /// attempted, even if that print fails; exceptions are logged and rethrown so
        /// PrintTransactionReceipt can offer a retry.
        /// </summary>
        public async Task<bool> PrintOfflineReceipt(RetailTransaction transaction)
        {
            List<MelriVik.Omni.OfflinePrintManager.OfflinePrintLine> printLines = new List<MelriVik.Omni.OfflinePrintManager.OfflinePrintLine>();

            try
            {
                var settingsService = new MelriVik.Omni.Domain.Services.Pos.SystemSettings.SystemSettingsService(new Infrastructure.Data.SQLite.Pos.SystemSettings.SystemSettingsRepository());
                string printTemplatesXml = settingsService.GetSystemSettingValueById(MelriVik.Omni.Domain.DataModel.Base.ConfigKey.PrintTemplates.ToString());

                var offlinePrintXml = new MelriVik.Omni.OfflinePrintManager.OfflinePrintXml();
                printLines = offlinePrintXml.FormatPrintTemplateXml(printTemplatesXml, "Receipt");

                // With no Receipt template there is nothing to print, and returning true lets the
                // caller go on as if the receipt had printed.
                if (printLines.Count == 0)
                {
                    // No Receipt in Tempates xml file. Cant print offline receipt.
                    return true;
                }

                // The VAT percentage printed is taken from the first sale line only, for example
                // 25 becomes "25" and 12.5 becomes "12.5" under the "0.##" format. With no sale
                // lines the token is replaced by an empty string.
                var taxCalculator = new VATTaxCalculator(new TransactionRepository());
                string taxPercentage = string.Empty;
                if (transaction.SaleLines != null && transaction.SaleLines.Count > 0)
                {
                    var percentage = taxCalculator.GetItemTaxPercentage(transaction.SaleLines[0].Item as MelriVik.Omni.Domain.DataModel.Pos.Items.RetailItem, transaction);
                    taxPercentage = percentage.ToString("0.##");
                }

                // Tokens are replaced across all template lines before any line is formatted, so
                // formatting sees the final text.
                offlinePrintXml.ReplaceText(printLines, "[RN]" /*Receipt number*/ ,
                    transaction.ReceiptNumber);
                offlinePrintXml.ReplaceText(printLines, "[SN]" /*Store name*/ ,
                    transaction.Terminal.Store.Description);
                offlinePrintXml.ReplaceText(printLines, "[ST]" /*Staff name / loginUsername*/ ,
                    transaction.Terminal.Staff.FirstName);
                offlinePrintXml.ReplaceText(printLines, "[CC]" /*Currency*/ ,
                    transaction.Terminal.Store.Currency.Id);

                // The tender type token is only replaced when at least one tender line exists, and
                // then only with the first tender line's type name.
                if (transaction != null && transaction.TenderLines != null && transaction.TenderLines.Count > 0)
                {
                    offlinePrintXml.ReplaceText(printLines, "[TTN]" /*Tender type name*/ , transaction.TenderLines[0].Payment.TenderType.Name);
                }
                offlinePrintXml.ReplaceText(printLines, "[TAMT]" /*Total amount, NOS InclVat*/ ,
                    transaction.GrossAmount.ValueFormattedForReceipt);
                offlinePrintXml.ReplaceText(printLines, "[TPAMT]" /*Paid amount*/ ,
                    transaction.PaymentAmount.ValueFormattedForReceipt);
                offlinePrintXml.ReplaceText(printLines, "[VATP]" /*Vat Percentage*/ ,
                    taxPercentage);
                offlinePrintXml.ReplaceText(printLines, "[DAMT]" /*Total discount*/ ,
                    transaction.TotalDiscount.ValueFormattedForReceipt);
                offlinePrintXml.ReplaceText(printLines, "[NAMT]" /*Net amount*/ ,
                    transaction.NetAmount.ValueFormattedForReceipt);
                offlinePrintXml.ReplaceText(printLines, "[VAMT]" /*Vat amount*/ ,
                    transaction.TaxAmount.ValueFormattedForReceipt);
                foreach (var line in printLines)
                {
                    string lineText = string.Empty;
                    // A Translines template line is expanded into one row per non-voided sale
                    // line, and all rows are joined with new lines into a single LineText.
                    if (line.LineType == MelriVik.Omni.OfflinePrintManager.LineType.Translines)
                    {
                        // The template text is saved before the loop so each sale line starts
                        // again from the tokens rather than from the previous row's text.
                        var col1 = line.Column1.Text;
                        var col2 = line.Column2.Text;
                        var col3 = line.Column3.Text;

                        foreach (var saleLine in transaction.SaleLines)
                        {
                            if (!saleLine.Voided)
                            {
                                string dim1 = string.Empty;
                                if (saleLine.Item is MelriVik.Omni.Domain.DataModel.Pos.Items.RetailItem item)
                                {
                                    // For a retail item this adds a space and the first dimension;
                                    // with no selected variant only the space is added, and other
                                    // item types add nothing.
                                    dim1 += " " + item.SelectedVariant?.Dimension1;
                                }

                                // A description token becomes the description, the dimension and
                                // the quantity in parentheses, for example "Shirt M(2)" for
                                // description Shirt, dimension M and a quantity that prints as 2.
                                // A price token becomes the line's gross amount; columns with
                                // neither token keep their template text.
                                if (col1.Contains("[TLD]"))
                                {
                                    line.Column1.Text = col1.Replace("[TLD]", saleLine.Item.Description);
                                    line.Column1.Text += dim1;
                                    line.Column1.Text += "(" + saleLine.Quantity.ToString() + ")";
                                }
                                if (col1.Contains("[TLP]"))
                                    line.Column1.Text = col1.Replace("[TLP]", saleLine.GrossAmount.ValueFormattedForReceipt);
                                if (col2.Contains("[TLD]"))
                                {
                                    line.Column2.Text = col2.Replace("[TLD]", saleLine.Item.Description);
                                    line.Column2.Text += dim1;
                                    line.Column2.Text += "(" + saleLine.Quantity.ToString() + ")";
                                }
                                if (col2.Contains("[TLP]"))
                                    line.Column2.Text = col2.Replace("[TLP]", saleLine.GrossAmount.ValueFormattedForReceipt);
                                if (col3.Contains("[TLD]"))
                                {
                                    line.Column3.Text = col3.Replace("[TLD]", saleLine.Item.Description);
                                    line.Column3.Text += dim1;
                                    line.Column3.Text += "(" + saleLine.Quantity.ToString() + ")";
                                }
                                if (col3.Contains("[TLP]"))
                                    line.Column3.Text = col3.Replace("[TLP]", saleLine.GrossAmount.ValueFormattedForReceipt);

                                // Each row goes through the same three-column formatter as
                                // ordinary column lines, so sale rows line up with the rest of the
                                // receipt.
                                lineText += offlinePrintXml.FormatTextColumns(line.Column1, line.Column2, line.Column3) + Environment.NewLine;
                            }
                        }
                        line.LineText = lineText;
                        continue;
                    }

                    // Lines with no column in use are formatted as a whole line; otherwise their
                    // three columns are laid out side by side.
                    if (!line.Column1.InUse && !line.Column2.InUse && !line.Column3.InUse)
                    {
                        lineText += offlinePrintXml.FormatTextLine(line);
                    }
                    else
                    {
                        lineText += offlinePrintXml.FormatTextColumns(line.Column1, line.Column2, line.Column3);
                    }

                    line.LineText = lineText;
                }

                // Each template line's text, including any multi-row Translines text, becomes one
                // string and therefore one printed text line.
                List<string> txtLines = new List<string>();
                foreach (var line in printLines)
                {
                    txtLines.Add(line.LineText);
                }
                // The print result is not checked, so a failed print here still returns true.
                await Print(txtLines);
                return true;
            }
            catch (Exception ex)
            {
                LogError(ex);
                throw;
            }
        }

        /// <summary>
        /// Selects which of a payment's two stored receipt texts is printed, and which receipt flag
        /// is set when the service does the printing.
        /// </summary>
        public enum ReceiptType : int
        {
            Merchant,
            Customer
        }
    }
}
