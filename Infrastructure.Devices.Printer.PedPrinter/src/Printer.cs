/*
 * Prints through a PED's built-in printer, using a service taken from the accessory-management
 * object and sending text lines as one batch. Connect must run first. It fetches the printer
 * service when eaManagement implements IPrinter and passes the connection string on as an absolute
 * font path. Print with a font only appends a ReceiptLine to printBuffer, and PrintBuffer sends
 * it. Line feeds, bitmaps and barcodes flush that buffer first, so queued text comes out above
 * them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MelveDex.Domain.EFT;
using MelveDex.Domain.ExternalAccessoryManagement;
using Android.Graphics;
using MelriVik.Omni.Domain.DataModel.Base.Printer;
using ZXing;
using Infrastructure.Devices.Printer.Base;
using Infrastructure.Devices.Printer.Base.Platforms.Android;
using Infrastructure.Devices.Printer.Base.Utils;

namespace Infrastructure.Devices.Printer.PedPrinter
{
    public class Printer : PrinterBase
    {
        private IEAManagement eaManagement;
        /// <summary>
        /// Null until the first buffered Print. Every flush sets it back to null, whether the print
        /// succeeds, fails or throws.
        /// </summary>
        private List<ReceiptLine> printBuffer;
        private IPrinterService printerService;

        public override PrinterTypes PrinterType => PrinterTypes.Ped;
        public override PrinterConnectionTypes ConnectionType => PrinterConnectionTypes.External;

        public Printer(IEAManagement eaManagement)
        {
            this.eaManagement = eaManagement;
        }

        public override Task<bool> IsConnected()
        {
            // Always returns false; no connection state is kept by this class.
            return Task.FromResult(false);
        }

        public override Task<bool> Connect(string connectionString, string deviceUuid = "")
        {
            // If eaManagement is not IPrinter, printerService stays null while Connect still
            // returns true. Any later flush of a non-empty buffer then returns false.
            if (eaManagement is IPrinter printer)
            {
                printerService = printer.GetPrinterService();
                if (printerService is IPrinterFontHandle printerFontHandle)
                {
                    printerFontHandle.SetAbsolutePath(connectionString);
                }
            }
            return Task.FromResult(true);
        }

        public override Task<bool> Disconnect()
        {
            return Task.FromResult(true);
        }

        public override Task<bool> Print(PrinterConfig printerConfig, string text, FontType fontType, FontSize fontSize)
        {
            if (printBuffer == null)
            {
                printBuffer = new List<ReceiptLine>();
            }

            printBuffer.Add(new ReceiptLine
            {
                Line = text,
                TextWeight = MapFontType(fontType),
                TextSize = MapFontSize(fontSize, fontType)
            });

            return Task.FromResult(true);
        }

        public override async Task<bool> PrintLineFeed()
        {
            // The flush runs first, so buffered text prints above the feed. If the flush fails, no
            // feed is sent.
            if (await PrintBuffer())
            {
                if (printerService is ILineFeedPrinting printer)
                {
                    return await printer.LineFeed();
                }
            }
            return false;
        }

        public override Task<bool> Print(string text)
        {
            // Ignores the text and returns success.
            return Task.FromResult(true);
        }

        public override async Task<bool> PrintBitmap(string base64Image)
        {
            Bitmap bitmap = PrinterUtils.ConvertBase64ToBitmap(base64Image);
            // An image that cannot be decoded is skipped but reported as success.
            if (bitmap == null)
            {
                return true;
            }

            return await PrintBitmap(bitmap);
        }

        private async Task<bool> PrintBitmap(Bitmap bitmap)
        {
            // Stays false if the buffered text fails to print or the service cannot print bitmaps.
            var success = false;

            if (await PrintBuffer())
            {
                if (printerService is IBitmapPrinting printer)
                {
                    success = await printer.PrintAsync(bitmap, BitmapType.Android);
                }
            }

            return success;
        }

        public override Task<bool> LoadImageToPrinter(string base64Image, int width, int level, int keyCode)
        {
            return Task.FromResult(true);
        }

        public override async Task<bool> PrintBarCode(string data, BarcodeSystem barcodeSystem, int width, int height, int characterPosition)
        {
            var barcodeWriter = new MultiFormatWriter();
            try
            {
                BarcodeFormat barcodeFormat;

                if (barcodeSystem == BarcodeSystem.CODE_128)
                {
                    barcodeFormat = BarcodeFormat.CODE_128;
                }
                else if (barcodeSystem == BarcodeSystem.CODE_39)
                {
                    barcodeFormat = BarcodeFormat.CODE_39;
                }
                else
                {
                    // Only WriterException is caught below, so this exception reaches the caller.
                    throw new BarcodeInvalidException(barcodeSystem.ToString());
                }

                // Encodes into a matrix requested at 400 by 50. The matrix's own Width and Height
                // then size the bitmap.
                var bitMatrix = barcodeWriter.encode(data, barcodeFormat, 400, 50);

                Bitmap bitmap = Bitmap.CreateBitmap(bitMatrix.Width, bitMatrix.Height, Bitmap.Config.Rgb565);

                for (var i = 0; i < bitMatrix.Width; i++)
                {
                    for (var j = 0; j < bitMatrix.Height; j++)
                    {
                        // A set module is painted black and a clear one white, column by column.
                        bitmap.SetPixel(i, j, bitMatrix[i, j] ? Color.Black : Color.White);
                    }
                }

                return await PrintBitmap(bitmap);
            }
            catch (WriterException)
            {
                return false;
            }
        }

        public override async Task<bool> PrintReceipt(List<PrintLine> receipt, bool allowDisconnect = true, PrinterConfig printerConfig = null)
        {
            // The base class is expected to route each line through Print, which only buffers; the
            // batch goes out in the single flush below. A line that fails (a line feed the service
            // cannot print) ends the receipt there, and the receipt is reported as not printed.
            if (!await base.PrintReceipt(receipt, true, printerConfig))
                return false;

            return await PrintBuffer();
        }

        private async Task<bool> PrintBuffer()
        {
            // An empty or missing buffer counts as success. Line feeds and bitmaps that flush
            // first can then go ahead.
            if (printBuffer == null || printBuffer.Count == 0)
            {
                return true;
            }

            bool success = false;
            if (eaManagement is IPrinter)
            {
                try
                {
                    if (printerService is IReceiptPrinting receiptPrinting)
                    {
                        success = await receiptPrinting.PrintAsync(printBuffer);
                    }
                    // The batch is dropped even when the service lacks receipt printing or returns
                    // false, so those lines are never retried.
                    printBuffer = null;
                }
                catch (Exception)
                {
                    // Cleared before the rethrow so a failed batch is not sent again with the next
                    // flush.
                    printBuffer = null;
                    throw;
                }
            }

            return success;
        }

        public static TextSize MapFontSize(FontSize fontSize, FontType fontType)
        {
            // DoubleFont forces double size whatever fontSize says, so Normal with DoubleFont
            // gives Double. Sizes other than Normal and Double map to Medium.
            if (fontType == FontType.DoubleFont)
            {
                return TextSize.Double;
            }

            return fontSize switch
            {
                FontSize.Normal => TextSize.Normal,
                FontSize.Double => TextSize.Double,
                _ => TextSize.Medium,
            };
        }

        public static TextWeight MapFontType(FontType fontType)
        {
            // Only BoldFont gives bold; DoubleFont lines keep normal weight.
            if (fontType == FontType.BoldFont)
            {
                return TextWeight.Bold;
            }
            return TextWeight.Normal;
        }
    }
}
