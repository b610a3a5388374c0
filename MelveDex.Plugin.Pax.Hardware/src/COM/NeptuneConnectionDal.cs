/*
 * Holds the terminal SDK handles (the DAL, the GL page renderer and the printer) and exposes them
 * to the plugin. The DAL and page renderer are obtained in the constructor. InitPrinter must run
 * before any Print or StartPrinter call, because those methods use the printer field without a
 * null check. InitPrinter takes printerLock and ReleasePrinter gives it back, so a printing
 * session runs from InitPrinter to ReleasePrinter. Receipt lines are laid out on a page, rendered
 * to a bitmap and sent to the printer. The outcome comes back through a PrinterListener to the
 * statusReport delegate.
 */
using Android.App;
using Android.Runtime;
using Com.Pax.Dal;
using IPrinter = Com.Pax.Dal.IPrinter;
using Com.Pax.Dal.Entity;
using Com.Pax.GL.Page;
using Com.Pax.Neptunelite.Api;
using Java.Lang;
using Java.Util.Concurrent.Locks;
using MelveDex.Domain;
using MelveDex.Domain.ExternalAccessoryManagement;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MelveDex.Plugin.Pax.Hardware.COM
{
	[Activity(Label = "GalviTraConnection")]
	internal class NeptuneConnectionDal : Activity
	{
		private Com.Pax.GL.Page.PaxGLPage paxGlPage;
		private NeptuneLiteUser neptune;
		private IDAL dal;
		private IPrinter printer;
		private readonly PluginLogger _pluginLogger;
		private Communication com;

		public event PrintingStatus statusReport;

		private string LocalFontPath { get; set; }

		/// <summary>
		/// This is a Java reentrant lock. It is held from InitPrinter until ReleasePrinter, so a
		/// second InitPrinter on another thread blocks until the first session is released.
		/// </summary>
		private readonly ReentrantLock printerLock = new();

		public NeptuneConnectionDal()
		{
			Android.Content.Context appContext = Android.App.Application.Context;
			neptune = NeptuneLiteUser.Instance;
			dal = neptune.GetDal(appContext);
			if (paxGlPage == null)
			{
				paxGlPage = PaxGLPage.GetInstance(appContext);
			}
		}

		/// <summary>
		/// This is the constructor used by EAManagement. It logs the device info as soon as the DAL
		/// is available.
		/// </summary>
		public NeptuneConnectionDal(PluginLogger pluginLogger)
		{
			Android.Content.Context appContext = Android.App.Application.Context;
			neptune = NeptuneLiteUser.Instance;
			dal = neptune.GetDal(appContext);
			_pluginLogger = pluginLogger;
			_pluginLogger.Log(LoggingLevel.Warning, "DeviceInfo: " + dal.DeviceInfo);
			if (paxGlPage == null)
			{
				paxGlPage = PaxGLPage.GetInstance(appContext);
			}
		}

		public async Task InitializeChannel()
		{
			await Task.Run(() =>
			{
				// Only the Communication wrapper is created, once per instance. No channel is
				// enabled here.
				if (com == null)
				{
					com = new Communication(dal, _pluginLogger);
				}
				return;
			});
		}

		public string GetSerialNo()
		{
			string serialNo = string.Empty;

			var terminfo = dal.Sys.TermInfo;
			// When the terminal info has no serial-number entry, the method returns an empty
			// string rather than null.
			if (terminfo.ContainsKey(ETermInfoKey.Sn))
			{
				terminfo.TryGetValue(ETermInfoKey.Sn, out serialNo);
			}
			return serialNo;
		}

		protected override void OnCreate(Android.OS.Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public IDAL GetNeptuneDal()
		{
			return dal;
		}

		public async Task<bool> InitPrinter(string appNameAndPath, PrintingStatus statusEvent)
		{
			_pluginLogger.Log(LoggingLevel.Information, "Neptune.InitPrinter");
			// The lock is taken and the printer fetched only when no printer is held yet. A
			// repeated InitPrinter in the same session therefore neither re-locks nor re-fetches,
			// but still re-runs Init and FontSet.
			if (printer == null)
			{
				_pluginLogger.Log(LoggingLevel.Warning, "Lock printer");
				printerLock.Lock();
				printer = dal.Printer;
			}
			if (printer != null)
			{
				_pluginLogger.Log(LoggingLevel.Debug, $"AppNameAndPath={appNameAndPath}; PrintingStatus={statusEvent}");
				LocalFontPath = appNameAndPath;
				// This delegate is stored for later use: every Print overload passes it to a new
				// PrinterListener.
				statusReport = statusEvent;
				try
				{
					await Task.Run(() =>
					{
						printer.Init();
						printer.FontSet(EFontTypeAscii.Font832, EFontTypeExtCode.Font1632);
						return;
					});
				}
				catch (System.Exception e)
				{
					_pluginLogger.Log(LoggingLevel.Critical, e.Message);
					// Init failures are logged and rethrown to the caller, not turned into a false
					// result. False is returned only when the DAL yields no printer.
					throw;
				}
				return true;
			}
			return false;
		}

		public bool SupportsCut()
		{
			// This is false when no printer is held or when the printer's CutMode equals -1.
			return printer != null ? !printer.CutMode.Equals(-1) : false;
		}

		public void Print(string text)
		{
			_pluginLogger.Log(LoggingLevel.Information, "Neptune.Print => Text");
			try
			{
				// Errors from PrintStr are only logged, so a failed line does not stop the caller
				// from adding further lines.
				printer.PrintStr(text, "ISO-8859-1");
			}
			catch (System.Exception e)
			{
				_pluginLogger.Log(LoggingLevel.Critical, $"Exception when adding line: data={text}; message={e.Message}");
			}
		}

		public async Task<bool> Print(List<NeptuneReceipt> receiptBuffer)
		{
			_pluginLogger.Log(LoggingLevel.Information, "Neptune.Print => receipt");
			var page = paxGlPage.CreatePage();
			// Without a font path the page keeps the renderer's default typeface, and the missing
			// path is only logged.
			if (LocalFontPath != null)
			{
				page.TypeFace = LocalFontPath;
			}
			else
			{
				_pluginLogger.Log(LoggingLevel.Debug, $"Local font is missing: '{LocalFontPath}'");
			}

			var pageLine = page.CreateUnit();
			pageLine.SetAlign(PageEAlign.Center);

			// Each receipt entry becomes its own page line. TextAlign.RIGHT maps to Right, CENTER
			// maps to Center, and any other value stays Left. Bold entries pass two extra
			// arguments to AddUnit.
			foreach (NeptuneReceipt receipt in receiptBuffer)
			{
				var align = PageEAlign.Left;
				switch (receipt.Align)
				{
					case TextAlign.RIGHT:
						align = PageEAlign.Right;
						break;
					case TextAlign.CENTER:
						align = PageEAlign.Center;
						break;
					default:
						break;
				}

				if (receipt.Bold)
				{
					page.AddLine().AddUnit(receipt.Line, (int)receipt.FontSize, align, 60, 60);
				}
				else
				{
					page.AddLine().AddUnit(receipt.Line, (int)receipt.FontSize, align);
				}

			}

			try
			{
				await Task.Run(() =>
				{
					// Rendering and handing the bitmap to the printer run off the calling thread.
					// Returning true only means the job was submitted; success or failure arrives
					// later through the listener.
					var bitmap = paxGlPage.PageToBitmap(page, 384);
					printer.Print(bitmap, new PrinterListener(statusReport, _pluginLogger));
				});
				return true;
			}
			catch (System.Exception e)
			{
				_pluginLogger.Log(LoggingLevel.Critical, e.Message);
				throw;
			}

		}

		public async Task<bool> Print(Android.Graphics.Bitmap bitmap)
		{
			_pluginLogger.Log(LoggingLevel.Information, "Neptune.Print => Bitmap");
			try
			{
				await Task.Run(() =>
				{
					printer.Print(bitmap, new PrinterListener(statusReport, _pluginLogger));
				});
				return true;
			}
			catch (System.Exception e)
			{
				_pluginLogger.Log(LoggingLevel.Critical, e.Message);
				throw;
			}
		}

		/// <summary>
		/// Begins printing
		/// </summary>
		/// <param name="lineFeed"></param>
		/// <returns></returns>
		public async Task<bool> StartPrinter(bool lineFeed = false)
		{
			_pluginLogger.Log(LoggingLevel.Information, "Neptune.StartPrinter");
			// The status starts at 0, so it is only non-zero if printer.Start returns a non-zero
			// status.
			int startStatus = 0;
			try
			{
				await Task.Run(() =>
				{
					// With lineFeed set, six newlines are queued before Start, which feeds paper
					// past the last printed line.
					if (lineFeed)
					{
						printer.PrintStr(System.Environment.NewLine, "ISO-8859-1");
						printer.PrintStr(System.Environment.NewLine, "ISO-8859-1");
						printer.PrintStr(System.Environment.NewLine, "ISO-8859-1");
						printer.PrintStr(System.Environment.NewLine, "ISO-8859-1");
						printer.PrintStr(System.Environment.NewLine, "ISO-8859-1");
						printer.PrintStr(System.Environment.NewLine, "ISO-8859-1");
					}
					// Start printing
					startStatus = printer.Start();
				});
			}
			catch (System.Exception e)
			{
				// Unlike the Print overloads, this method reports exceptions as false instead of
				// rethrowing them.
				_pluginLogger.Log(LoggingLevel.Critical, $"Exception when printing: message={e.Message}");
				return false;
			}
			if (startStatus != 0)
			{
				_pluginLogger.Log(LoggingLevel.Critical, $"Printer start failed: status={startStatus}");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Free up/close down the printer
		/// </summary>
		public void ReleasePrinter()
		{
			_pluginLogger.Log(LoggingLevel.Information, "Neptune.ReleasePrinter");
			// The lock is released only if it is held. The printer is cleared either way, so the
			// next InitPrinter fetches a fresh printer and locks again.
			if (printerLock.IsLocked)
			{
				printerLock.Unlock();
			}
			printer = null;
		}

		public string Status()
		{
			if (printer != null)
			{
				// This maps the printer's numeric status to a readable message. Codes not listed,
				// and the case with no printer, both give "Unknown".
				switch (printer.Status)
				{
					case 0:
						return "Success";
					case 1:
						return "Printer is busy";
					case 2:
						return "Out of paper";
					case 3:
						return "The format of print data packet error";
					case 4:
						return "Printer malfontions";
					case 8:
						return "Printer over heats";
					case 9:
						return "Printer voltage is too low";
					case 240:
						return "Printing is unfinished";
					case 252:
						return "The pritner has not installed font library";
					case 254:
						return "Data package is too long";
					default:
						break;
				}
			}
			return "Unknown";
		}
	}
}
