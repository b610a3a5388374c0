/*
 * Adapts an Epson ePOS2 SDK printer on Android to the PrinterBase contract, turning the app's
 * model, language and barcode enums into the SDK's integer codes. Connect first asks the printer
 * for its paper width, which comes back through OnGetPrinterSetting into paperWidth, and then
 * opens a Bluetooth or TCP link. The text, image, barcode and feed methods only add commands to
 * the SDK buffer. PrintReceipt clears that buffer, awaits the base receipt rendering, then sends
 * everything inside a transaction. It then waits on tcs, which OnPtrReceive completes when the SDK
 * reports the job; disconnectAfterPrint carries the caller's disconnect choice across to that
 * callback.
 */
using System;
using Com.Epson.Epos2.Printer;
using System.Threading.Tasks;
using System.Collections.Generic;
using Android.Content;
using Infrastructure.Devices.Printer.Base;
using MelriVik.Omni.Domain.DataModel.Base.Printer;
using Infrastructure.Devices.Printer.Base.Platforms.Android;

namespace Infrastructure.Devices.Printer.EpsonEpos
{
    /// <summary>
    /// Implements IReceiveListener so the SDK reports each SendData outcome to OnPtrReceive, and
    /// IPrinterSettingListener so the paper-width query lands in OnGetPrinterSetting.
    /// </summary>
    public class EposPrinter : PrinterBase, IReceiveListener, IPrinterSettingListener
    {
        /// <summary>
        /// Chosen once at construction; it picks both the SDK model code and the bitmap print width
        /// in GetPrintWidth.
        /// </summary>
        PrinterModels printerModel;
        /// <summary>
        /// Created fresh by each PrintReceipt that reaches SendData and completed by OnPtrReceive;
        /// a second receipt started before the first finishes replaces it.
        /// </summary>
        TaskCompletionSource<bool> tcs;
        protected Com.Epson.Epos2.Printer.Printer printer;
        /// <summary>
        /// Paper width in millimetres, 0 until OnGetPrinterSetting reports 58, 60 or 80; while it
        /// is 0, GetPrintWidth takes the non-80 branch for width-dependent models.
        /// </summary>
        int paperWidth;
        /// <summary>
        /// Written by PrintReceipt and read by OnPtrReceive after a successful job, because the
        /// disconnect can only happen once the SDK confirms the send.
        /// </summary>
        bool disconnectAfterPrint;

        PrinterConnectionTypes connectionType;

        /// <summary>
        /// Bluetooth connections report EpsonEposBT; IP and any other connection type report Epson.
        /// </summary>
        public override PrinterTypes PrinterType
        {
            get
            {
                if (connectionType == PrinterConnectionTypes.BlueTooth)
                    return PrinterTypes.EpsonEposBT;

                return PrinterTypes.Epson;
            }
        }

        /// <summary>
        /// Builds a new list on each read, so callers may modify it freely; TMU220 and TMU330 have
        /// SDK codes in PrinterModelToEposPrinter but are not offered here.
        /// </summary>
        public override List<PrinterModels> PrinterModels
        {
            get
            {
                return new List<PrinterModels>
                    {
                        Infrastructure.Devices.Printer.Base.PrinterModels.TMM10,
                        Infrastructure.Devices.Printer.Base.PrinterModels.TMM30,
                        Infrastructure.Devices.Printer.Base.PrinterModels.TS100,
                        Infrastructure.Devices.Printer.Base.PrinterModels.TMM55,
                        Infrastructure.Devices.Printer.Base.PrinterModels.TMP20,
                        Infrastructure.Devices.Printer.Base.PrinterModels.TMM30III,
                        Infrastructure.Devices.Printer.Base.PrinterModels.TMP60,
                        Infrastructure.Devices.Printer.Base.PrinterModels.TMP60II,
                        Infrastructure.Devices.Printer.Base.PrinterModels.TMP80,
                        Infrastructure.Devices.Printer.Base.PrinterModels.TMM50II,
                        Infrastructure.Devices.Printer.Base.PrinterModels.TMT20,
                        Infrastructure.Devices.Printer.Base.PrinterModels.TMT60,
                        Infrastructure.Devices.Printer.Base.PrinterModels.TMT70,
                        Infrastructure.Devices.Printer.Base.PrinterModels.TMT81,
                        Infrastructure.Devices.Printer.Base.PrinterModels.TMT82,
                        Infrastructure.Devices.Printer.Base.PrinterModels.TMT83,
                        Infrastructure.Devices.Printer.Base.PrinterModels.TMT83III,
                        Infrastructure.Devices.Printer.Base.PrinterModels.TMT88,
                        Infrastructure.Devices.Printer.Base.PrinterModels.TMT90,
                        Infrastructure.Devices.Printer.Base.PrinterModels.TMT100,
                        Infrastructure.Devices.Printer.Base.PrinterModels.TML90,
                        Infrastructure.Devices.Printer.Base.PrinterModels.TMH6000
                    };
            }
        }

        /// <summary>
        /// A new list on each read; every entry here has its own code in
        /// PrinterLanguageToEposPrinterLanguage.
        /// </summary>
        public override List<PrinterLanguages> PrinterLanguages
        {
            get
            {
                return new List<PrinterLanguages>
                {
                    Infrastructure.Devices.Printer.Base.PrinterLanguages.ESCPOS,
                    Infrastructure.Devices.Printer.Base.PrinterLanguages.ESCPOS_mobile,
                    Infrastructure.Devices.Printer.Base.PrinterLanguages.ESCPOS_mobile_Impact,
                    Infrastructure.Devices.Printer.Base.PrinterLanguages.StarDotImpact,
                    Infrastructure.Devices.Printer.Base.PrinterLanguages.StarGraphic,
                    Infrastructure.Devices.Printer.Base.PrinterLanguages.StarLine
                };
            }
        }

        public override PrinterConnectionTypes ConnectionType
        {
            get { return connectionType; }
        }

        /// <summary>
        /// Creates the SDK printer at once, so model and language cannot change later; registering
        /// the receive listener here makes every later SendData result reach OnPtrReceive.
        /// </summary>
        public EposPrinter(Context context, PrinterConnectionTypes connectionType, PrinterModels printerModel, PrinterLanguages printerLanguages)
        {
            this.connectionType = connectionType;
            this.printerModel = printerModel;

            printer = new Com.Epson.Epos2.Printer.Printer(PrinterModelToEposPrinter(printerModel), 
                                                          PrinterLanguageToEposPrinterLanguage(printerLanguages), 
                                                          context);
            printer.SetReceiveEventListener(this);
        }

        /// <summary>
        /// Returns the integer model code handed to the SDK Printer constructor; any model without
        /// a case, for example an enum value added later, gets 2, the same code as TMP20.
        /// </summary>
        private int PrinterModelToEposPrinter(PrinterModels printerModel)
        {
            switch (printerModel)
            {
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMH6000: return 18;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TML90: return 17;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMM10: return 0;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMM30: return 1;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TS100: return 22;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMM55: return 32;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMP20: return 2;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMM30III: return 30;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMP60: return 3;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMP60II: return 4;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMP80: return 5;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMM50II: return 31;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMT100: return 20;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMT20: return 6;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMT60: return 7;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMT70: return 8;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMT81: return 9;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMT82: return 10;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMT83: return 11;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMT83III: return 19;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMT88: return 12;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMU220: return 15;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMU330: return 16;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMT90: return 13;
                default: return 2;
            }
        }

        /// <summary>
        /// Returns the SDK language code; unknown languages fall back to 0, the same as ESCPOS, and
        /// no case yields 1.
        /// </summary>
        private int PrinterLanguageToEposPrinterLanguage(PrinterLanguages printerLanguage)
        {
            switch (printerLanguage)
            {
                case Infrastructure.Devices.Printer.Base.PrinterLanguages.ESCPOS: return 0;
                case Infrastructure.Devices.Printer.Base.PrinterLanguages.ESCPOS_mobile: return 2;
                case Infrastructure.Devices.Printer.Base.PrinterLanguages.ESCPOS_mobile_Impact: return 3;
                case Infrastructure.Devices.Printer.Base.PrinterLanguages.StarDotImpact: return 4;
                case Infrastructure.Devices.Printer.Base.PrinterLanguages.StarGraphic: return 5;
                case Infrastructure.Devices.Printer.Base.PrinterLanguages.StarLine: return 6;
                default: return 0;
            }
        }

        /// <summary>
        /// Always returns a completed task; deviceUuid is not used.
        /// </summary>
        public override Task<bool> Connect(string connectionString, string deviceUuid="")
        {
            try
            {
                // Requests setting type 0 with this object as listener; the answer arrives later
                // in OnGetPrinterSetting, so paperWidth may still be 0 when the first bitmap is
                // scaled. Any exception is swallowed so the connect attempt still goes ahead.
                printer.GetPrinterSetting(5000, 0, this);
            }
            catch(Exception ex){}

            // The SDK target is the connection string with a transport prefix, e.g. "X" becomes
            // "BT:X" or "TCP:X"; other connection types pass an empty target.
            string target = string.Empty;
            if(connectionType == PrinterConnectionTypes.BlueTooth)
                target = "BT:" + connectionString;
            else if(connectionType == PrinterConnectionTypes.IP)
                target = "TCP:" + connectionString;

            try
            {
                // Success is reported as true; any exception from the SDK becomes false with no
                // further detail.
                printer.Connect(target, Com.Epson.Epos2.Printer.Printer.ParamDefault);
                return Task.FromResult(true);
            }
            catch(Exception e)
            {
                return Task.FromResult(false);
            }
        }

        /// <summary>
        /// Reads the live SDK status and treats a Connection value of 1 as connected.
        /// </summary>
        public override Task<bool> IsConnected()
        {
            return Task.FromResult(printer.Status.Connection == 1);
        }

        /// <summary>
        /// Runs the blocking SDK disconnect on the thread pool; any exception becomes false.
        /// OnPtrReceive also calls this after a successful job.
        /// </summary>
        public async override Task<bool> Disconnect()
        {
            try
            {
                await Task.Run(() =>
                {
                    printer.Disconnect();
                });
                return true;
            }
            catch(Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Only appends the text plus a newline to the command buffer; printerConfig, fontType and
        /// fontSize have no effect, and nothing prints until PrintReceipt sends.
        /// </summary>
        public override Task<bool> Print(PrinterConfig printerConfig, string text, FontType fontType, FontSize fontSize)
        {
            printer.AddText(text + "\n");
            return Task.FromResult(true);
        }
        public  override Task<bool> Print(string text)
        {
            printer.AddText(text + "\n");
            return Task.FromResult(true);
        }

        /// <summary>
        /// A string that does not decode to a bitmap is skipped and still reported as true.
        /// </summary>
        public async override Task<bool> PrintBitmap(string base64Image)
        {
            var bitmap = PrinterUtils.ConvertBase64ToBitmap(base64Image);

            if (bitmap == null) return true;

            return await PrintBitmap(bitmap);
        }

        /// <summary>
        /// Scales the bitmap to GetPrintWidth and keeps the aspect ratio with integer division,
        /// e.g. an 800x400 image on a TMT88 with 80 mm paper gives width 512 and height 400*512/800
        /// = 256. A bitmap of width 0 would divide by zero.
        /// </summary>
        public Task<bool> PrintBitmap(Android.Graphics.Bitmap bitmap)
        {
            var printWidth = GetPrintWidth();
            var height = (bitmap.Height * printWidth) / bitmap.Width;

            printer.AddImage(Android.Graphics.Bitmap.CreateScaledBitmap(bitmap, printWidth, height, false), 0, 0, printWidth, height, Com.Epson.Epos2.Printer.Printer.ParamDefault, Com.Epson.Epos2.Printer.Printer.ParamDefault, Com.Epson.Epos2.Printer.Printer.ParamDefault, Com.Epson.Epos2.Printer.Printer.ParamDefault, Com.Epson.Epos2.Printer.Printer.ParamDefault);

            return Task.FromResult(true);
        }

        /// <summary>
        /// Does nothing and reports success.
        /// </summary>
        public override Task<bool> LoadImageToPrinter(string base64Image, int width, int level, int keyCode)
        {
            return Task.FromResult(true); 
        }

        /// <summary>
        /// Adds one barcode to the buffer with the readable text below it; the width, height and
        /// characterPosition arguments are not used, the SDK call always gets font A, module width
        /// 2 and height 50.
        /// </summary>
        public override Task<bool> PrintBarCode(string data, BarcodeSystem barcodeSystem, int width, int height, int characterPosition)
        {
            var barcodeType = 0;
            var barHRIPosition = Com.Epson.Epos2.Printer.Printer.HriBelow;

            // Systems not listed here keep barcodeType at 0, the same code as Auto and Other.
            switch (barcodeSystem)
            {
                case BarcodeSystem.DataBarOmnidirectional:
                    barcodeType = 8;
                    break;
                case BarcodeSystem.DataBarOmnidirectionalStacked:
                    // Only the stacked DataBar case rewrites the data, putting the two-character
                    // prefix in front before it goes to the SDK.
                    data = "{A" + data;
                    barcodeType = 10;
                    break;
                case BarcodeSystem.Ean128:
                    barcodeType = 6;
                    break;
                case BarcodeSystem.Upce:
                    barcodeType = 9;
                    break;
                case BarcodeSystem.Ean8:
                    barcodeType = 2;
                    break;
                case BarcodeSystem.Itf:
                    barcodeType = 4;
                    break;
                case BarcodeSystem.Code39:
                    barcodeType = 7;
                    break;
                case BarcodeSystem.Other:
                    barcodeType = 0;
                    break;
                case BarcodeSystem.Auto:
                    barcodeType = 0;
                    break;
                case BarcodeSystem.Upca:
                    barcodeType = 1;
                    break;
            }

            printer.AddBarcode(data, barcodeType, barHRIPosition, Com.Epson.Epos2.Printer.Printer.FontA, 2, 50);

            return Task.FromResult(true);
        }

        /// <summary>
        /// Also accepts the symbologies PrintBarCode maps that the base class does not list.
        /// </summary>
        protected override bool ValidateBarcodeType(BarcodeSystem bcType)
        {
            switch (bcType)
            {
                case BarcodeSystem.DataBarOmnidirectional:
                case BarcodeSystem.DataBarOmnidirectionalStacked:
                case BarcodeSystem.Ean128:
                case BarcodeSystem.Itf:
                case BarcodeSystem.Other:
                case BarcodeSystem.Auto:
                    return true;
                default:
                    return base.ValidateBarcodeType(bcType);
            }
        }

        /// <summary>
        /// Adds two blank lines to the buffer rather than sending anything.
        /// </summary>
        public override Task<bool> PrintLineFeed()
        {
            printer.AddFeedLine(2);

            return Task.FromResult(true);
        }

        /// <summary>
        /// The order matters: clear the buffer, set centring, let the base class add the receipt
        /// content, open a transaction, then send and wait for OnPtrReceive.
        /// </summary>
        public override async Task<bool> PrintReceipt(List<PrintLine> receipt, bool allowDisconnect = true, PrinterConfig printerConfig=null)
        {
            disconnectAfterPrint = allowDisconnect;
            // Clearing first drops commands left over from earlier calls, including a receipt that
            // was buffered but never sent because the printer was offline.
            printer.ClearCommandBuffer();
            printer.AddTextAlign(Com.Epson.Epos2.Printer.Printer.AlignCenter);
            // The caller's allowDisconnect is kept in disconnectAfterPrint and acted on in
            // OnPtrReceive; the base call is always given true.
            await base.PrintReceipt(receipt, true, printerConfig);
            // From here on, each exit path ends the transaction, either below or in OnPtrReceive.
            printer.BeginTransaction();
            
            try
            {
                var status = printer.Status;
                // Both Connection and Online must be 1; otherwise the cut is never added, nothing
                // is sent and false is returned.
                if (status.Connection == 1 && status.Online == 1)
                {
                    printer.AddCut(Com.Epson.Epos2.Printer.Printer.ParamDefault);
                    // tcs is created before SendData so that OnPtrReceive always finds this job's tcs.
                    tcs = new TaskCompletionSource<bool>();
                    printer.SendData(Com.Epson.Epos2.Printer.Printer.ParamDefault);
                }
                else
                {
                    printer.EndTransaction();
                    return false;
                }
            }
            catch(Exception e)
            {
                // EndTransaction is retried inside its own try so a second failure cannot escape;
                // the result is still false.
                try { printer.EndTransaction(); } catch (Exception) { }
                return false;
            }

            // No timeout is applied here: the task finishes only when OnPtrReceive sets a result.
            return await tcs.Task;
        }


        /// <summary>
        /// The SDK calls this after SendData; the printer parameter hides the field of the same
        /// name. Code 0 counts as success: the buffer is cleared, the transaction ended and, if
        /// requested, the link closed, all on the thread pool before tcs gets true. Any other code
        /// ends the transaction and gives false. TrySetResult is used so a repeated callback cannot
        /// throw on an already completed tcs.
        /// </summary>
        public async void OnPtrReceive(Com.Epson.Epos2.Printer.Printer printer, int code, PrinterStatusInfo status, string printJobId)
        {

            printer.ClearCommandBuffer();
            try
            {
                if(code == 0)
                {
                    await Task.Run(async () =>
                    {
                        printer.ClearCommandBuffer();
                        printer.EndTransaction();
                        if(disconnectAfterPrint)
                        {
                            await this.Disconnect();
                        }
                    });
                    tcs.TrySetResult(true);
                }
                else
                {
                    printer.EndTransaction();
                    tcs.TrySetResult(false);
                }
            }
            catch(Exception e)
            {
                // Any exception, including one from EndTransaction or Disconnect, still completes
                // the waiting PrintReceipt with false.
                tcs.TrySetResult(false);
            }
        }

        /// <summary>
        /// Only a successful (code 0) reply for setting type 0 is used; values 2, 3 and 6 become
        /// 58, 60 and 80 mm, and any other value leaves paperWidth unchanged.
        /// </summary>
        public void OnGetPrinterSetting(int code, int type, int value)
        {
            if (code == 0)
                if (type == 0)
                    switch (value)
                    {
                        case 2:
                            this.paperWidth = 58;
                            break;
                        case 3:
                            this.paperWidth = 60;
                            break;
                        case 6:
                            this.paperWidth = 80;
                            break;
                    }
        }

        /// <summary>
        /// Settings are never written from this class, so the completion callback has nothing to
        /// do.
        /// </summary>
        public void OnSetPrinterSetting(int p0)
        {

        }

        /// <summary>
        /// Width in pixels that PrintBitmap scales to, chosen by model and for some models by
        /// paperWidth; e.g. a TMT90 gives 576 at 80 mm, 384 at 60 mm and 420 at 58 mm or while
        /// paperWidth is still 0. TS100, TMM55, TMM30III, TMM50II, TMU220 and TMU330 have no case
        /// and get 420.
        /// </summary>
        private int GetPrintWidth()
        {
            switch (this.printerModel)
            {
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMH6000: return 512;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TML90: return 576;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMM10: return 402;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMM30:
                    return paperWidth == 80 ? 576 : 420;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMP20: return 384;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMP60:
                    return paperWidth == 60 ? 432 : 420;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMP60II:
                    return 432;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMP80:
                    return 576;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMT100:
                    return 576;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMT20:
                    return paperWidth == 80 ? 576 : 420;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMT60:
                    return 576;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMT70:
                    return paperWidth == 80 ? 576 : 416;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMT81:
                    return 576;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMT82:
                    return paperWidth == 80 ? 576 : 420;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMT83:
                    return 576;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMT83III:
                    return 576;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMT88:
                    return paperWidth == 80 ? 512 : 360;
                case Infrastructure.Devices.Printer.Base.PrinterModels.TMT90:
                    return paperWidth == 80 ? 576 : paperWidth == 60 ? 384 : 420;
                default: return 420;
            }
        }

    }
}
