/*
 * Prints host receipt lines on the terminal's printer through the Nets SDK printer utility.
 * PrintAsync converts the whole list into one SDK Page on a thread-pool task. Each line becomes
 * either a blank spacer or left-aligned text with a mapped font size and weight. The page is then
 * printed, and failures are logged and reported as false instead of being thrown.
 */
using Android.App;
using Android.Content;
using EU.Nets.Lab.Smartpos.Sdk.Utility.Printer;
using System.Collections.Generic;
using System.Threading.Tasks;
using ReceiptLine = MelveDex.Domain.EFT.ReceiptLine;
using TextSize = MelveDex.Domain.EFT.TextSize;
using TextWeight = MelveDex.Domain.EFT.TextWeight;
using System;

namespace MelveDex.Plugin.Nets.SmartPOS
{
    internal class PrinterService : MelveDex.Domain.ExternalAccessoryManagement.IPrinterService, MelveDex.Domain.ExternalAccessoryManagement.IReceiptPrinting
    {
        private const int DefaultSpacing = 24;
        private const int OverflowMaximum = 128;

        private readonly PluginLogger _pluginLogger;

        internal Context AppContext => Application.Context;

        /// <summary>
        /// Initializes a new instance of the printer service.
        /// </summary>
        internal PrinterService(PluginLogger pluginLogger)
        {
            _pluginLogger = pluginLogger;
        }


        public event MelveDex.Domain.ExternalAccessoryManagement.PrintingStatus PrintingEvent
        {
            add { }
            remove { }
        }

        public Task<bool> PrintAsync(List<ReceiptLine> printBuffer)
        {
            // Any exception from building or printing the page is logged, and the task completes
            // with false, so callers never receive the exception.
            return Task.Run(() =>
            {
                try
                {
                    Page receipt = CreateReceipt(printBuffer);
                    PrintReceipt(receipt);
                    return true;
                }
                catch (Exception e)
                {
                    _pluginLogger.Log(MelveDex.Domain.LoggingLevel.Error, $"Print failed: {e}");
                }

                return false;
            });
        }

        /// <summary>
        /// Prints a page.
        /// </summary>
        /// <param name="receipt">The page to print.</param>
        internal void PrintReceipt(Page receipt)
        {
            // For each page the utility is fetched, the page added, printed and then freed with
            // the same application context, in that order.
            PrinterUtility printer = PrinterUtility.Get(new DefaultPrinter());
            printer.AddPage(receipt);
            printer.Print(true, AppContext);
            printer.Free(AppContext);
        }

        private static Page CreateReceipt(List<ReceiptLine> printBuffer)
        {
            Page result = new();

            foreach (ReceiptLine line in printBuffer)
            {
                result.Lines.Add(CreateLine(line));
            }

            return result;
        }

        private static Line CreateLine(ReceiptLine receiptLine)
        {
            // A null or empty line becomes an Empty spacer of DefaultSpacing (24), so blank lines
            // still take up vertical space.
            if (string.IsNullOrEmpty(receiptLine.Line))
            {
                return new Empty(DefaultSpacing);
            }

            var fontsize = GetFontSize(receiptLine.TextSize);
            var textWeight = GetTextWeight(receiptLine.TextWeight);

            // For example, a Large bold line becomes Left(text, 40, 128, 1), with OverflowMaximum
            // passed as the overflow limit.
            return new Left(receiptLine.Line, fontsize, OverflowMaximum, textWeight);
        }

        private static int GetFontSize(TextSize textSize)
        {
            // Any size other than Large, Medium or Small falls back to 24.
            switch (textSize)
            {
                case TextSize.Large:
                    return 40;
                case TextSize.Medium:
                    return 32;
                case TextSize.Small:
                    return 18;
                default:
                    return 24;
            }
        }

        private static int GetTextWeight(TextWeight textWeight)
        {
            // Only Bold maps to 1; every other weight maps to 0.
            switch (textWeight)
            {
                case TextWeight.Bold:
                    return 1;
                default:
                    return 0;
            }
        }
    }
}
