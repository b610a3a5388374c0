/*
 * Provides the plugin's printer service on top of the NeptuneConnectionDal stored on EAManagement
 * as npConnection, which CheckConnection creates on first use. Each print call follows the same
 * path: ensure the connection, report a status string, initialize the printer, send the content,
 * pause and return. In finally, the printer is released unless FinishPrintingOnLineFeed is set; in
 * that case it stays held until LineFeed, which always releases it. Status strings go out through
 * PrintingEvent, and the same handler reaches PrinterListener callbacks via InitPrinter.
 * Exceptions other than EngineException and PrintServiceException are wrapped as PrintingFailed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Graphics;
using MelveDex.Domain;
using MelveDex.Domain.EFT;
using MelveDex.Domain.ExternalAccessoryManagement;
using MelveDex.Domain.Extensions;
using MelveDex.Plugin.SytaRen.PAX.Droid.PAX;

namespace MelveDex.Plugin.SytaRen.PAX.Droid
{
    public class Printer : IPrinterService, IBitmapPrinting, IReceiptPrinting, ITextPrinting, ILineFeedPrinting, IPrinterFontHandle
    {
        /// <summary>
        /// When true (the default), print calls leave the printer held so that later calls and a
        /// closing LineFeed can follow; when false, each print call releases it.
        /// </summary>
        private bool FinishPrintingOnLineFeed { get; set; } = true;

        private const string FontFamily = "RobotoMono-Medium.ttf";
        private string LocalApplicationName { get; set; }
        private bool PrinterOpen { get; set; }
        private readonly EAManagement eAManagement;
        private readonly PluginLogger _pluginLogger;


        /// <summary>
        /// The argument must be an EAManagement: the cast yields null otherwise, and reading
        /// PluginLogger on the next line throws.
        /// </summary>
        public Printer(IEAManagement IEAManagement)
        {
            eAManagement = IEAManagement as EAManagement;
            _pluginLogger = eAManagement.PluginLogger;
        }


        public string GetFontFamily()
        {
            return FontFamily;
        }


        public void SetAbsolutePath(string absoluteFilePath)
        {
            _pluginLogger.Log(LoggingLevel.Information, string.Format("SetAbsolutePath()"));
            _pluginLogger.Log(LoggingLevel.Debug, string.Format("path to font: {0}", absoluteFilePath));

            // This path reaches NeptuneConnectionDal.InitPrinter and becomes the page typeface for
            // receipt prints.
            LocalApplicationName = absoluteFilePath;
            OnPrintingStatusReported(PrintingProcess.SetAbsolutePath.ToString() + ": " + absoluteFilePath);
        }

        
        public void FinishOnLineFeed(bool activate = true)
        {
            FinishPrintingOnLineFeed = activate;
        }


        public async Task<bool> PrintAsync(string text)
        {
           _pluginLogger.Log(LoggingLevel.Information, string.Format("Print"));

            // Creates the shared connection on first use; it is kept on eAManagement and not
            // replaced on later calls.
            CheckConnection();

            try
            {
                OnPrintingStatusReported(PrintingProcess.PrintRunning.ToString());

                await InitializePrinter();

                // Text errors are only logged inside Print, so a failure shows up only if
                // StartPrinter returns false.
                eAManagement.npConnection.Print(text);

                OnPrintingStatusReported(PrintingProcess.PrintingFinished.ToString());
                // StartPrinter outputs the queued text; a false result becomes
                // StartOfPrintingFailed below.
                var startPrinterResult = await eAManagement.npConnection.StartPrinter();

                if (startPrinterResult)
                {
                    await Task.Delay(200);
                    return true;
                }

                throw new PrintServiceException(PrintServiceException.PrintErrorCode.StartOfPrintingFailed, "Error when printing");
            }
            catch (Exception e)
            {
                // Already-typed exceptions pass through unchanged; anything else is wrapped with
                // PrintingFailed and keeps the original as the inner exception.
                if (e is EngineException || e is PrintServiceException)
                    throw;
                
                throw new PrintServiceException(PrintServiceException.PrintErrorCode.PrintingFailed, e.Message, e);
            }
            finally
            {
                if (!FinishPrintingOnLineFeed)
                {
                    ReleasePrinter();   
                }
            }
        }


        public async Task<bool> PrintAsync(object bitmap, BitmapType bitmapType)
        {
            _pluginLogger.Log(LoggingLevel.Information, string.Format("Print"));

            OnPrintingStatusReported(PrintingProcess.PrintBitmap.ToString());

            // Both checks run before the try, so a rejected bitmap throws without the finally and
            // the printer is not released.
            if (!bitmapType.Equals(BitmapType.Graphic))
            {
                throw new PrintServiceException(PrintServiceException.PrintErrorCode.InvalidBitmapType, $"Wrong type of bitmap, expecting Android.Graphics, received {bitmapType.ToString()}");
            }

            Android.Graphics.Bitmap graphicBitmat;

            try
            {
                graphicBitmat = bitmap as Android.Graphics.Bitmap;
            }
            catch (Exception e)
            {
                throw new PrintServiceException(PrintServiceException.PrintErrorCode.InvalidBitmapType, $"Could not read bitmap: Message={e.Message}");
            }

            // The as-cast gives null for any object that is not an Android Bitmap, so such input
            // ends here as PrintingFailed.
            if (graphicBitmat == null)
            {
                throw new PrintServiceException(PrintServiceException.PrintErrorCode.PrintingFailed, "Bitmap is missing or is null");
            }

            CheckConnection();

            try
            {
                OnPrintingStatusReported(PrintingProcess.PrintBitmapRunning.ToString());

                await InitializePrinter();

                OnPrintingStatusReported(PrintingProcess.PrintingFinished.ToString());
                var result = await eAManagement.npConnection.Print(graphicBitmat);

                if (result)
                {
                    await Task.Delay(200);
                    return true;
                }

                throw new PrintServiceException(PrintServiceException.PrintErrorCode.StartOfPrintingFailed, "Error when printing");
            }
            catch (Exception e)
            {
                if (e is EngineException || e is PrintServiceException)
                    throw;
                
                throw new PrintServiceException(PrintServiceException.PrintErrorCode.PrintingFailed, e.Message, e);
            }
            finally
            {
                if (!FinishPrintingOnLineFeed)
                {
                    ReleasePrinter(); 
                }
            }
        }


        public async Task<bool> PrintAsync(List<ReceiptLine> printBuffer)
        {
            _pluginLogger.Log(LoggingLevel.Information, string.Format("PrintReceipt"));
            
            CheckConnection();

            try
            {
                OnPrintingStatusReported(PrintingProcess.PrintPaperReceipt.ToString());

                await InitializePrinter();

                OnPrintingStatusReported(PrintingProcess.PrintingFinished.ToString());
                // Each ReceiptLine is mapped to a NeptuneReceipt first; the connection then
                // renders and prints them as one bitmap.
                var result = await eAManagement.npConnection.Print(ParseReceiptToObject(printBuffer));

                if (result)
                {
                    await Task.Delay(2000);
                    return true;
                }

                // A false print result returns false here, while the text and bitmap overloads
                // throw StartOfPrintingFailed instead.
                return false;
            }
            catch (Exception e)
            {
                if (e is EngineException || e is PrintServiceException)
                    throw;
                
                throw new PrintServiceException(PrintServiceException.PrintErrorCode.PrintingFailed, e.Message, e);
            }
            finally
            {
                if (!FinishPrintingOnLineFeed)
                {
                    ReleasePrinter();    
                }
            }
        }


        public async Task<bool> LineFeed()
        {
            _pluginLogger.Log(LoggingLevel.Information, string.Format("LineFeed"));

            CheckConnection();

            try
            {
                OnPrintingStatusReported(PrintingProcess.PrintRunning.ToString());

                // Calls InitPrinter directly, whatever the PrinterOpen state, so the stored font
                // path and status handler are set again.
                var initResult = await eAManagement.npConnection.InitPrinter(LocalApplicationName, OnPrintingStatusReported);

                if (initResult)
                {
                    OnPrintingStatusReported(PrintingProcess.PrintingFinished.ToString());
                    // Passing true queues six newlines before Start.
                    var result = await eAManagement.npConnection.StartPrinter(true);

                    if (result)
                    {
                        return true;
                    }
                    throw new PrintServiceException(PrintServiceException.PrintErrorCode.StartOfPrintingFailed, "Error when printing");
                }

                throw new PrintServiceException(PrintServiceException.PrintErrorCode.InitializingFailed, "Initiation failed for print access");
            }
            catch (Exception e)
            {
                if (e is EngineException || e is PrintServiceException)
                    throw;
                
                throw new PrintServiceException(PrintServiceException.PrintErrorCode.PrintingFailed, e.Message, e);
            }
            finally
            {
                // Always releases the printer, ending a sequence kept open by
                // FinishPrintingOnLineFeed.
                ReleasePrinter();
            }
        }


        private async Task InitializePrinter()
        {
            // Initializes only when PrinterOpen is false. A false result from InitPrinter, which
            // means no printer was obtained, becomes InitializingFailed.
            if (!PrinterOpen)
            {
                var initResult = await eAManagement.npConnection.InitPrinter(LocalApplicationName, OnPrintingStatusReported);
                if (!initResult)
                {
                    throw new PrintServiceException(PrintServiceException.PrintErrorCode.InitializingFailed, "Initiation failed for print access");
                }
            }
        }


        private void ReleasePrinter()
        {
            // Resets the flag and lets the connection unlock and drop its printer.
            PrinterOpen = false;
            eAManagement.npConnection.ReleasePrinter();
        }


        private void CheckConnection()
        {
            if (eAManagement.npConnection == null)
            {
                eAManagement.npConnection = new MelveDex.Plugin.SytaRen.PAX.Droid.PAX.NeptuneConnectionDal(eAManagement.PluginLogger);
            }
        }


        /// <summary>
        /// Sends back the print request status
        /// </summary>
        /// <param name="status">The print request status in text format</param>
        private void OnPrintingStatusReported(string status)
        {
            // Empty strings are skipped; status must be non-null, because Length is read on it.
            if (status.Length > 0)
            {
                _pluginLogger.Log(LoggingLevel.Verbose, string.Format("Printing status report: {0}", status));
                PrintingEvent?.Invoke(status);
            }
        }


        public event PrintingStatus PrintingEvent;


        private List<NeptuneReceipt> ParseReceiptToObject(List<ReceiptLine> receiptLines)
        {
            // Translates each receipt line's size, weight and leading-space convention into the
            // connection's receipt form.
            List<NeptuneReceipt> nvReceipt = new List<NeptuneReceipt>();
            foreach (ReceiptLine receiptLine in receiptLines)
            {
                // Sizes map Large→BIG, Medium→MEDIUM and Small→SMALL; any other size keeps LARGE.
                FontSize fontSize = FontSize.LARGE;
                TextAlign align = TextAlign.LEFT;
                var bold = receiptLine.TextWeight.Equals(TextWeight.Bold);

                if (receiptLine.TextSize.Equals(TextSize.Large))
                {
                    fontSize = FontSize.BIG;
                }
                else if (receiptLine.TextSize.Equals(TextSize.Medium))
                {
                    fontSize = FontSize.MEDIUM;
                }
                else if (receiptLine.TextSize.Equals(TextSize.Small))
                {
                    fontSize = FontSize.SMALL;
                }

                // A line with visible text that starts with a space is centered: "  TOTAL" gives
                // CENTER, "TOTAL" gives LEFT. An empty or all-space line fails the Trim check
                // first, so Substring is never reached and the line stays LEFT.
                if (receiptLine.Line.Trim().Length > 0 && receiptLine.Line.Substring(0, 1).Equals(" "))
                {
                    align = TextAlign.CENTER;
                }

                nvReceipt.Add(new NeptuneReceipt
                {
                    Line = receiptLine.Line,
                    FontSize = fontSize,
                    Bold = bold,
                    Align = align
                });
            }

            return nvReceipt;
        }
    }
}
