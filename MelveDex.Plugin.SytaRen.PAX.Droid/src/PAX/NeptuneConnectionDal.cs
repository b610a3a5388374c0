/*
 * Wraps the PAX Neptune DAL so the plugin can print on the terminal, read its serial number and
 * open a communication channel. The logger-taking constructor gets the DAL and the shared GL page
 * instance. Printing follows a fixed order: InitPrinter takes printerLock, fetches the printer,
 * sets fonts and stores the font path and status callback. A Print overload then sends content,
 * StartPrinter runs text output, and ReleasePrinter unlocks and drops the printer. Bitmap and
 * receipt prints report completion through a PrinterListener that forwards to the stored
 * statusReport callback.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Graphics;
using Com.Pax.Dal;
using IPrinter = Com.Pax.Dal.IPrinter;
using Environment = System.Environment;
using Java.Util.Concurrent.Locks;
using Com.Pax.Neptunelite.Api;
using MelveDex.Domain;
using MelveDex.Domain.EFT;
using MelveDex.Domain.ExternalAccessoryManagement;
using MelveDex.Plugin.SytaRen.PAX.Droid.Neptune;
using Com.Pax.GL.Page;
using Com.Pax.Dal.Entity;
using Android.Views;
using Android.Widget;
using MelveDex.Domain.Extensions;

namespace MelveDex.Plugin.SytaRen.PAX.Droid.PAX
{
    [Activity(Label = "SytaRenNeptuneConnection")]
    class NeptuneConnectionDal : Activity
    {
        /// <summary>
        /// Set by InitPrinter and handed to every PrinterListener, so completion and error
        /// callbacks from bitmap and receipt prints reach the caller's handler.
        /// </summary>
        public event PrintingStatus statusReport;

        /// <summary>
        /// Font file path stored by InitPrinter; when it is set, Print(receipts) uses it as the
        /// page typeface.
        /// </summary>
        private string LocalFontPath { get; set; }

        private PaxGLPage paxGlPage;

        /// <summary>
        /// Locked by the InitPrinter call that fetches the printer and unlocked in ReleasePrinter;
        /// because it is reentrant, the owning thread can lock it again without blocking.
        /// </summary>
        private readonly ReentrantLock printerLock = new ReentrantLock();
        private NeptuneLiteUser neptune;
        private IDAL dal;
        /// <summary>
        /// Null until InitPrinter fetches it and again after ReleasePrinter; while it is null,
        /// SupportsCut returns false and Status returns "Unknown".
        /// </summary>
        private IPrinter printer;
        private Communication com;
        private readonly PluginLogger _pluginLogger;

        /// <summary>
        /// Leaves the DAL, page and logger unset; only the logger-taking constructor prepares an
        /// instance for the other members.
        /// </summary>
        public NeptuneConnectionDal()
        {

        }

        public NeptuneConnectionDal(PluginLogger pluginLogger)
        {
            // Uses the application context, so the DAL and page are not tied to the lifetime of
            // this Activity instance.
            global::Android.Content.Context context = Application.Context;
            neptune = NeptuneLiteUser.Instance;
            dal = neptune.GetDal(context);
            _pluginLogger = pluginLogger;


            _pluginLogger.Log(LoggingLevel.Verbose, "DeviceInfo: " + dal.DeviceInfo.ToString());

            if (paxGlPage == null)
            {
                // This page instance is later used by Print(receipts) both to build the page and
                // to render it to a bitmap.
                paxGlPage = PaxGLPage.GetInstance(context);
            }
        }

        /// <summary>
        /// Initializes connection to terminal
        /// </summary>
        public async Task InitializeChannel()
        {
            // Runs on a pool thread; once com exists, later calls do nothing, so the channel is
            // created at most once per instance.
            await Task.Run(() =>
            {
                if (com == null)
                {
                    com = new Communication(dal, _pluginLogger);
                }
            });
        }

        /// <summary>Get terminal serial no.</summary>
        /// <returns>String with terminal S/N</returns>
        public string GetSerialNo()
        {
            // Stays empty when the terminal info has no Sn entry.
            string serialNo = string.Empty;

            IDictionary<ETermInfoKey, string> termInfo = dal.Sys.TermInfo;
            if (termInfo.ContainsKey(ETermInfoKey.Sn))
            {
                termInfo.TryGetValue(ETermInfoKey.Sn, out serialNo);
            }

            return serialNo;
        }


        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        

        /// <summary>
        /// Returns a neptune DAL interface
        /// </summary>
        public IDAL GetNeptuneDal()
        {
            return dal;
        }


        #region Printer Methods

        /// <summary>
        /// Prepares the printer for one print job and returns false when the DAL yields no printer.
        /// The stored appNameAndPath and statusEvent apply to later Print calls until the next
        /// InitPrinter.
        /// </summary>
        public async Task<bool> InitPrinter(string appNameAndPath, PrintingStatus statusEvent)
        {
            _pluginLogger.Log(LoggingLevel.Information, string.Format("Neptune.InitPrinter"));

            // The lock is taken only when the printer is fetched, so repeated calls before
            // ReleasePrinter do not lock again. If the DAL returns null, the method returns false
            // with the lock still held until ReleasePrinter.
            if (printer == null)
            {
                _pluginLogger.Log(LoggingLevel.Verbose, string.Format("Lock printer"));
                printerLock.Lock();
                printer = dal.Printer;
            }

            if (printer != null)
            {
                _pluginLogger.Log(LoggingLevel.Debug, string.Format("AppNameAndPath={0}; PrintingStatus={1}", appNameAndPath, statusEvent));
                LocalFontPath = appNameAndPath;
                statusReport = statusEvent;

                try
                {
                    // Init and FontSet are called again on every call, even when the printer was
                    // already fetched.
                    await Task.Run(() =>
                    {
                        printer.Init();
                        printer.FontSet(EFontTypeAscii.Font832, EFontTypeExtCode.Font1632);
                    });
                }
                catch (Exception e)
                {
                    _pluginLogger.Log(LoggingLevel.Error, e.Message);
                    // Rethrown after logging; printer and lock stay set, so the caller is expected
                    // to call ReleasePrinter.
                    throw;
                }

                return true;
            }
            else
            {
                return false;
            }
        }


        public bool SupportsCut()
        {
            if (printer != null)
            {
                // A CutMode of -1 means no cutting; any other value counts as cut support.
                return !printer.CutMode.Equals(-1);
            }
            return false;
        }


        public void Print(string text)
        {
            _pluginLogger.Log(LoggingLevel.Information, string.Format("Neptune.Print => Text"));

            try
            {
                // Errors here, including a null printer, are only logged, so callers see no
                // failure until StartPrinter.
                printer.PrintStr(text, "ISO-8859-1");
            }
            catch (Exception e)
            {
                _pluginLogger.Log(LoggingLevel.Error, string.Format("Exception when adding line: data={0}; message={1}", text, e.Message));
            }
        }


        public async Task<bool> Print(List<NeptuneReceipt> receiptBuffer)
        {
            _pluginLogger.Log(LoggingLevel.Information, string.Format("Neptune.Print => receipt"));

            // Every receipt line becomes one page line; the page is rendered to a bitmap only
            // after all lines are added.
            IPage page = paxGlPage.CreatePage();

            if (LocalFontPath != null)
            {
                page.TypeFace = LocalFontPath;
            }
            else
            {
                // LocalFontPath is null here, so the page keeps its default typeface.
                _pluginLogger.Log(LoggingLevel.Debug, string.Format("Local font is missing: '{0}'", LocalFontPath));                
            }

            IPageLineUnit title = page.CreateUnit();
            title.SetAlign(PageEAlign.Center);

            foreach (NeptuneReceipt pageLine in receiptBuffer)
            {
                PageEAlign align = PageEAlign.Left;
                // Only RIGHT and CENTER are mapped; any other alignment prints left-aligned.
                switch (pageLine.Align)
                {
                    case TextAlign.RIGHT:
                        align = PageEAlign.Right;
                        break;
                    case TextAlign.CENTER:
                        align = PageEAlign.Center;
                        break;
                }
                
                if (pageLine.Bold)
                {
                    // Bold lines use the AddUnit overload that takes two extra integer arguments;
                    // other lines use the shorter overload.
                    page.AddLine().AddUnit(pageLine.Line, (int)pageLine.FontSize, align, 60, 60);
                }
                else
                {
                    page.AddLine().AddUnit(pageLine.Line, (int)pageLine.FontSize, align);
                }      
            }
            
            try
            {
                await Task.Run(() =>
                 {
                     // Rendering and the printer call both run on a pool thread. The result is
                     // true once Print returns; the print outcome arrives later through
                     // PrinterListener and statusReport.
                     Bitmap printBitmap = paxGlPage.PageToBitmap(page, 384);
                     printer.Print(printBitmap, new PrinterListener(statusReport, _pluginLogger));
                 });

                return true;
            }
            catch (Exception e)
            {
                _pluginLogger.Log(LoggingLevel.Error, e.Message);
                throw;
            }
        }


        public async Task<bool> Print(Bitmap bitmap)
        {
            _pluginLogger.Log(LoggingLevel.Information, string.Format("Neptune.Print => Bitmap"));

            try
            {
                await Task.Run(() =>
                {
                    printer.Print(bitmap, new PrinterListener(statusReport, _pluginLogger));
                });

               return true;
            }
            catch (Exception e)
            {
                _pluginLogger.Log(LoggingLevel.Error, e.Message);
                throw;
            }
        }


        public async Task<bool> StartPrinter(bool lineFeed = false)
        {
            _pluginLogger.Log(LoggingLevel.Information, string.Format("Neptune.StartPrinter"));
            // Assigned inside the pool-thread lambda and read only after the await, so the value
            // written there is the one checked.
            int startStatus = 0;
            try
            {
                await Task.Run(() =>
                {
                    // With lineFeed set, six newlines are queued before Start so they are output
                    // as part of the same run.
                    if (lineFeed)
                    {
                        printer.PrintStr(Environment.NewLine, "ISO-8859-1");
                        printer.PrintStr(Environment.NewLine, "ISO-8859-1");
                        printer.PrintStr(Environment.NewLine, "ISO-8859-1");
                        printer.PrintStr(Environment.NewLine, "ISO-8859-1");
                        printer.PrintStr(Environment.NewLine, "ISO-8859-1");
                        printer.PrintStr(Environment.NewLine, "ISO-8859-1");
                    }

                    startStatus = printer.Start();
                });
            }
            catch (Exception e)
            {
                _pluginLogger.Log(LoggingLevel.Error, String.Format("Exception when printing: message={0}", e.Message));
                // Unlike the Print overloads, a failure here is reported as false instead of being
                // rethrown.
                return false;
            }
            // Any non-zero code from Start counts as failure; Status() can translate the current
            // code, e.g. 2 gives "Out of paper".
            if (startStatus != 0)
            {
                _pluginLogger.Log(LoggingLevel.Error, String.Format("Printer start failed: status={0}", startStatus));
                return false;
            }

            return true;
        }


        public void ReleasePrinter()
        {
            _pluginLogger.Log(LoggingLevel.Information, string.Format("Neptune.ReleasePrinter"));

            // Unlocks only when the lock is held, so calling this again, or without a prior
            // InitPrinter, does not unlock twice.
            if (printerLock.IsLocked)
            {
                printerLock.Unlock();
            }

            // Clearing the printer makes the next InitPrinter fetch it and take the lock again.
            printer = null;
        }


        public string Status()
        {
            if (printer != null)
            {
                // Maps the current printer status code to a message; for example, 240 yields
                // "Printing is unfinished".
                switch (printer.Status)
                {
                    case 0:
                        {
                            return "Success";
                        }
                    case 1:
                        {
                            return "Printer is busy";
                        }
                    case 2:
                        {
                            return "Out of paper";
                        }
                    case 3:
                        {
                            return "The format of print data packet error";
                        }
                    case 4:
                        {
                            return "Printer malfontions";
                        }
                    case 8:
                        {
                            return "Printer over heats";
                        }
                    case 9:
                        {
                            return "Printer voltage is too low";
                        }
                    case 240:
                        {
                            return "Printing is unfinished";
                        }
                    case 252:
                        {
                            return "The pritner has not installed font library";
                        }
                    case 254:
                        {
                            return "Data package is too long";
                        }
                }
            }

            // Reached when there is no printer or the code is not listed.
            return "Unknown";
        }
        #endregion
    }
}
