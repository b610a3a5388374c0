/*
 * Routes text, bitmap, receipt and line-feed requests to a printer connection held on the shared
 * EAManagement instance. Every request follows the same order: create the connection if it is
 * missing, open the printer unless PrinterOpen is set, send the content, start or confirm
 * printing, then maybe release the printer. The font path given to SetAbsolutePath is passed to
 * InitPrinter on each open, so it should be set before the first print. FinishOnLineFeed decides
 * whether each print releases the printer itself or leaves release to LineFeed, which releases in
 * all cases. Status strings from this class and from InitPrinter are logged and raised through
 * PrintingEvent.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Graphics;
using MelveDex.Domain;
using MelveDex.Domain.EFT;
using MelveDex.Domain.ExternalAccessoryManagement;
using EngineException = MelveDex.Domain.EngineException;


namespace MelveDex.Plugin.Pax.Hardware.COM
{
    internal class PrinterService : IPrinterService, IBitmapPrinting, IReceiptPrinting, ITextPrinting, ILineFeedPrinting, IPrinterFontHandle
    {
        /// <summary>
        /// Font file name returned by GetFontFamily.
        /// </summary>
        private const string FontFamily = "RobotoMono-Medium.ttf";
        /// <summary>
        /// Concrete EAManagement, because npConnection and PluginLogger are read from it and the
        /// connection is stored back on it.
        /// </summary>
        private readonly EAManagement _eam;
        private readonly PluginLogger _pluginLogger;
        public event PrintingStatus PrintingEvent;
        /// <summary>
        /// Holds the path given to SetAbsolutePath; it is passed as the first argument to every
        /// InitPrinter call.
        /// </summary>
        private string LocalApplicationName { get; set; }
        /// <summary>
        /// When true (the default), the three PrintAsync overloads keep the printer held after
        /// printing, and LineFeed releases it; when false, each print releases in its finally
        /// block.
        /// </summary>
        private bool FinishPrintingOnLineFeed { get; set; } = true;
        /// <summary>
        /// Read by InitializePrinter to skip reopening; ReleasePrinter resets it to false.
        /// </summary>
        private bool PrinterOpen { get; set; }

        #region Public methods 
   
        /// <param name="IEAManagement">The implementation of the EAManagement</param>
        public PrinterService(IEAManagement IEAManagement)
        {
            // The as cast gives null for any other IEAManagement implementation, so the following
            // line needs the concrete type.
            _eam = IEAManagement as EAManagement;
            _pluginLogger = _eam.PluginLogger;
        }

        public string GetFontFamily()
        {
            return FontFamily;
        }

        public void SetAbsolutePath(string absoluteFilePath)
        {
            _pluginLogger.Log(LoggingLevel.INFORMATIONAL, "SetAbsolutePath()");
            _pluginLogger.Log(LoggingLevel.DEBUG,$"path to font: {absoluteFilePath}");
            LocalApplicationName = absoluteFilePath;
            // Reports START together with the path, so subscribers can see which font path will be
            // used.
            OnPrintingStatusReported(PrintingProcess.START + ": " + absoluteFilePath);
        }

        public void FinishOnLineFeed(bool activate = true)
        {
            FinishPrintingOnLineFeed = activate;
        }

        /// <summary>
        ///     Prints the receipt as text
        /// </summary>
        /// <param name="text">Text to be printed on receipt</param>
        public async Task<bool> PrintAsync(string text)
        {
            _pluginLogger.Log(LoggingLevel.INFORMATIONAL, "Print");

            // Called outside the try, so an exception while creating the connection propagates
            // unwrapped and the finally release does not run.
            CheckConnection();

            try
            {
                OnPrintingStatusReported(PrintingProcess.INIT.ToString());

                await InitializePrinter();

                // The result of this call is not checked; success is judged only by StartPrinter
                // below.
                _eam.npConnection.Print(text);

                OnPrintingStatusReported(PrintingProcess.COMPETE.ToString());
                if (await _eam.npConnection.StartPrinter(false))
                {
                    await Task.Delay(200);
                    return true;
                }

                throw new PrintServiceException(PrintServiceException.PrintErrorCode.STARTPRINT, "Error when printing");
            }
            catch (EngineException)
            {
                throw;
            }
            catch (PrintServiceException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new PrintServiceException(PrintServiceException.PrintErrorCode.UNKNOWN, e.Message, e);
            }
            finally
            {
                // Runs on both success and failure, so with FinishPrintingOnLineFeed false the
                // printer is released even after an exception.
                if (!FinishPrintingOnLineFeed)
                {
                    ReleasePrinter();
                }
            }
        }

        /// <summary>
        ///     Prints a client receipt based on a bitmap.
        /// </summary>
        /// <param name="bitmap">The bitmap to be printed.</param>
        /// <param name="bitmapType">The expected type of bitmap</param>
        public async Task<bool> PrintAsync(object bitmap, BitmapType bitmapType)
        {
            _pluginLogger.Log(LoggingLevel.INFORMATIONAL, "Print");

            OnPrintingStatusReported(PrintingProcess.BITMAP.ToString());
            // Only ANDROID is accepted, and this is checked before any connection is set up.
            if (!bitmapType.Equals(BitmapType.ANDROID))
            {
                throw new PrintServiceException(PrintServiceException.PrintErrorCode.BITMAP,
                    $"Wrong type of bitmap, expecting Android.Graphics, received {bitmapType.ToString()}");
            }

            Bitmap graphicBitmat;
            try
            {
                // An as cast does not throw on a mismatched type but yields null, so a non-Bitmap
                // object ends at the null check below with UNKNOWN rather than BITMAP.
                graphicBitmat = bitmap as Bitmap;
            }
            catch (Exception e)
            {
                throw new PrintServiceException(PrintServiceException.PrintErrorCode.BITMAP, $"Could not read bitmap: Message={e.Message}");
            }
            if (graphicBitmat == null)
            {
                throw new PrintServiceException(PrintServiceException.PrintErrorCode.UNKNOWN,"Bitmap is missing or is null");
            }

            CheckConnection();

            try
            {
                OnPrintingStatusReported(PrintingProcess.IMAGE.ToString());
                await InitializePrinter();

                OnPrintingStatusReported(PrintingProcess.COMPETE.ToString());
                // Here the boolean returned by the bitmap Print call decides success; no separate
                // StartPrinter call is made.
                if (await _eam.npConnection.Print(graphicBitmat))
                {
                    await Task.Delay(200);
                    return true;
                }

                throw new PrintServiceException(PrintServiceException.PrintErrorCode.STARTPRINT, "Error when printing");
            }
            catch (EngineException)
            {
                throw;
            }
            catch (PrintServiceException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new PrintServiceException(PrintServiceException.PrintErrorCode.UNKNOWN, e.Message, e);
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
            _pluginLogger.Log(LoggingLevel.INFORMATIONAL, "PrintReceipt");

            CheckConnection();

            try
            {
                OnPrintingStatusReported(PrintingProcess.RECEIPT.ToString());
                
                await InitializePrinter();

                OnPrintingStatusReported(PrintingProcess.COMPETE.ToString());
                // The receipt lines are converted with ParseReceiptToObject before sending; unlike
                // the text and bitmap overloads, a false result is returned rather than thrown,
                // and the pause after success is 2000 ms instead of 200.
                if (await _eam.npConnection.Print(ParseReceiptToObject(printBuffer)))
                {
                    await Task.Delay(2000);
                    return true;
                }

                return false;
            }
            catch (EngineException)
            {
                throw;
            }
            catch (PrintServiceException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new PrintServiceException(PrintServiceException.PrintErrorCode.UNKNOWN, e.Message, e);
            }
            finally
            {
                if (!FinishPrintingOnLineFeed)
                {
                    ReleasePrinter();
                }
            }
        }

        /// <summary>
        /// Line feed the printer
        /// </summary>
        public async Task<bool> LineFeed()
        {
            _pluginLogger.Log(LoggingLevel.INFORMATIONAL, "LineFeed");

            CheckConnection();

            try
            {
                OnPrintingStatusReported(PrintingProcess.INIT.ToString());
                // Calls InitPrinter directly instead of InitializePrinter, so the printer is
                // opened whatever PrinterOpen says.
                if (!await _eam.npConnection.InitPrinter(LocalApplicationName, OnPrintingStatusReported))
                {
                    throw new PrintServiceException(PrintServiceException.PrintErrorCode.INITERROR, "Initiation failed for print access");
                }

                OnPrintingStatusReported(PrintingProcess.COMPETE.ToString());
                // Passes true, where the text overload passes false to the same method.
                if (await _eam.npConnection.StartPrinter(true))
                {
                    return true;
                }

               throw new PrintServiceException(PrintServiceException.PrintErrorCode.STARTPRINT, "Error when printing");
            }
            catch (EngineException)
            {
                throw;
            }
            catch (PrintServiceException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new PrintServiceException(PrintServiceException.PrintErrorCode.UNKNOWN, e.Message, e);
            }
            finally
            {
                // Always releases, regardless of FinishPrintingOnLineFeed, which ends a session
                // left open by earlier prints.
                ReleasePrinter();
            }
        }

        #endregion
        #region Utility methods
        /// <summary>
        /// Opens the printer only when PrinterOpen is false, and turns a false result from
        /// InitPrinter into an INITERROR exception.
        /// </summary>
        private async Task InitializePrinter()
        {
            if(!PrinterOpen)
            {
                if (!await _eam.npConnection.InitPrinter(LocalApplicationName, OnPrintingStatusReported))
                {
                    throw new PrintServiceException(PrintServiceException.PrintErrorCode.INITERROR, "Initiation failed for print access");
                }
            }
        }

        private void ReleasePrinter()
        {
            // The flag is cleared before the connection call, so it is reset even if
            // ReleasePrinter throws.
            PrinterOpen = false;
            _eam.npConnection.ReleasePrinter();
        }

        private void CheckConnection()
        {
            // The new connection is stored on the shared EAManagement, so later calls and other
            // holders of the same instance reuse it.
            if (_eam.npConnection == null)
            {
                _eam.npConnection = new NeptuneConnectionDal(_pluginLogger);
            }
        }

        private void OnPrintingStatusReported(string status)
        {
            // Empty strings are neither logged nor raised. This method is also passed to
            // InitPrinter as its status callback, so device reports take the same path.
            if (status.Length > 0)
            {
                _pluginLogger.Log(LoggingLevel.VERBOSE, "Printing status report: " + status);
                PrintingEvent?.Invoke(status);
            }
        }

        /// <summary>
        /// Maps each ReceiptLine, in order, to one NeptuneReceipt; the Line text is copied
        /// unchanged, leading spaces included.
        /// </summary>
        private List<NeptuneReceipt> ParseReceiptToObject(List<ReceiptLine> receiptLines)
        {
            List<NeptuneReceipt> receiptPaxLines = new List<NeptuneReceipt>();
            foreach (MelveDex.Domain.EFT.ReceiptLine receiptLine in receiptLines)
            {
                // LARGE stays only when TextSize matches none of the three cases below; Large maps
                // to BIG, Medium to MEDIUM and Standard to SMALL.
                FontSize fontSize = FontSize.LARGE;

                TextAlign textAlign = TextAlign.LEFT;

                bool isbold = receiptLine.TextWeight.Equals(MelveDex.Domain.EFT.TextWeight.Bold);

                if (receiptLine.TextSize.Equals(MelveDex.Domain.EFT.TextSize.Large))
                {
                    fontSize = FontSize.BIG;
                }
                else if (receiptLine.TextSize.Equals(MelveDex.Domain.EFT.TextSize.Medium))
                {
                    fontSize = FontSize.MEDIUM;
                }
                else if (receiptLine.TextSize.Equals(MelveDex.Domain.EFT.TextSize.Standard))
                {
                    fontSize = FontSize.SMALL;
                }

                // A line with leading spaces and some visible text is centred: "  TOTAL" gives
                // CENTER, while "TOTAL" and an all-space "   " both stay LEFT.
                if (receiptLine.Line.Trim().Length > 0 && receiptLine.Line.StartsWith(" "))
                {
                    textAlign = TextAlign.CENTER;
                }

                receiptPaxLines.Add(new NeptuneReceipt
                {
                    Line = receiptLine.Line,
                    FontSize = fontSize,
                    Bold = isbold,
                    Align = textAlign
                });
            }
            return receiptPaxLines;
        }
        #endregion
    }

    /// <summary>
    /// ParseReceiptToObject picks one of these four values for each receipt line, based on its
    /// TextSize.
    /// </summary>
    internal enum FontSize
    {
        SMALL = 13,
        MEDIUM = 15,
        LARGE = 26,
        BIG = 36
    }

    internal enum TextAlign
    {
        LEFT = 0,
        RIGHT = 1,
        CENTER = 2
    }
}
