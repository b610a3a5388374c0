/*
 * Serves as the plugin's entry point and connection-status holder for the terminal. InitAsync
 * creates the NeptuneConnectionDal and its communication wrapper, then reports Connected. Later
 * calls build printer, barcode and EFT services that share this object's logger and DAL. The
 * npConnection field must be set by InitAsync before GetBarcodeReaderService or ReadAsync is
 * called. Status changes go through OnConnectionStatusChanged, which raises the event only when
 * the value actually changes.
 */
using MelveDex.Core;
using MelveDex.Domain;
using MelveDex.Domain.EFT;
using MelveDex.Domain.ExternalAccessoryManagement;
using MelveDex.Plugin.Pax.Hardware.COM;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MelveDex.Plugin.Pax.Hardware
{
	public class EAManagement : IEAManagement, IBarcodeReader, IPrinter, IReader
	{
		public event ConnectionStatusChanged ConnectionStatusChanged;

		/// <summary>
		/// The logger is created lazily on first access and reused afterwards, so every service
		/// that reads it logs through the same log service.
		/// </summary>
		internal PluginLogger PluginLogger
		{
			get
			{
				if (_pluginLogger == null)
				{
					_pluginLogger = new PluginLogger();
				}
				return _pluginLogger;
			}
		}

		internal NeptuneConnectionDal npConnection;

		private ConnectionStatus _connectionStatus;
		private ISettingsService _settingsService;
		private PluginLogger _pluginLogger;

		public EAManagement(string id)
		{
			// Settings are stored under a name built from the plugin name and the given id, so
			// each plugin instance gets its own settings.
			_settingsService = Settings.CreateSettings(new SettingsService(" MelveDex.Plugin.Pax.Hardware-" + id));
		}

		public async Task InitAsync()
		{
			PluginLogger.Log(LoggingLevel.Information, "InitAsync()");
			PluginLogger.Log(LoggingLevel.Information, "Plugin: MelveDex.Plugin.Pax.Hardware");
			try
			{
				// The field is set directly, without raising the event, so the Connected report
				// that follows always counts as a change.
				_connectionStatus = ConnectionStatus.Disconnected;
				if (npConnection == null)
				{
					// The backing field is passed here, not the property. It is already non-null
					// because PluginLogger was read at the start of this method.
					npConnection = new NeptuneConnectionDal(_pluginLogger);
				}
				await npConnection.InitializeChannel();
				// This call raises ConnectionStatusChanged with Connected.
				await GetConnectionStatusAsync();
			}
			catch (Exception ex)
			{
				PluginLogger.Log(LoggingLevel.Error, "Something failed in Init: " + ex.Message);
				OnConnectionStatusChanged(ConnectionStatus.ConnectionError);
				throw;
			}
		}

		public Task TerminateAsync()
		{
			PluginLogger.Log(LoggingLevel.Information, "TerminateAsync()");
			try
			{
				// This only reports Disconnected; no hardware handle is released here.
				OnConnectionStatusChanged(ConnectionStatus.Disconnected);
				return Task.CompletedTask;
			}
			catch (Exception ex)
			{
				OnConnectionStatusChanged(ConnectionStatus.Disconnected);
				PluginLogger.Log(LoggingLevel.Error, "Something failed in Terminate: " + ex.Message);
				return Task.CompletedTask;
			}
		}

		public IEFT GetEFT()
		{
			PluginLogger.Log(LoggingLevel.Information, "GetEFT()");
			return new EFT(this);
		}

		public Task<ConnectionStatus> GetConnectionStatusAsync()
		{
			PluginLogger.Log(LoggingLevel.Information, "GetConnectionStatusAsync()");
			try
			{
				// The status is always reported as Connected; the SDK is not queried for it.
				OnConnectionStatusChanged(ConnectionStatus.Connected);
				return Task.Run(() =>
				{
					return ConnectionStatus.Connected;
				});
			}
			catch (Exception ex)
			{
				PluginLogger.Log(LoggingLevel.Error, "GetConnectionStatusAsync() failed: " + ex.Message);
				OnConnectionStatusChanged(ConnectionStatus.ConnectionError);
				return Task.Run(() =>
				{
					return ConnectionStatus.ConnectionError;
				});
			}
		}

		public async Task<List<InterfaceTypes>> GetPluginFeaturesAsync()
		{
			PluginLogger.Log(LoggingLevel.Information, "GetPluginFeaturesAsync()");
			return await InterfaceService.GetTypesAsync(this);
		}

		public ISettingsService GetSettingsService()
		{
			PluginLogger.Log(LoggingLevel.Information, "GetSettings()");
			return _settingsService;
		}

		public void SetLogService(ILogService logService)
		{
			PluginLogger.Log(LoggingLevel.Information, "SetLogService()");
			PluginLogger.SetLogService(logService);
		}

		public IPrinterService GetPrinterService()
		{
			return new PrinterService(this);
		}

		public IBarcodeReaderService GetBarcodeReaderService()
		{
			PluginLogger.Log(LoggingLevel.Information, "GetBarcodeReaderService()");
			// A new service with a new Scanner is built on every call, using the DAL that
			// InitAsync set up.
			return new BarcodeReaderService(this, npConnection.GetNeptuneDal());
		}

		public async Task<ReaderResponse> ReadAsync(ReaderRequest readerRequest)
		{
			PluginLogger.Log(LoggingLevel.Information, "ReadAsync()");
			try
			{
				// Any read type other than Barcode is rejected before the scanner is touched.
				if (readerRequest.ReadType != ReadType.Barcode)
				{
					throw new EAException(EAException.EAErrorCode.ReadNotSupported,
							"Only barcode read supported");
				}

				// Create tcs here so we can wait for Barcode value
				TaskCompletionSource<string> tcs = new TaskCompletionSource<string>();
				// Passing the completion source makes this service's OnBarcodeScanned complete it,
				// so the await below resumes on the first read or on a cancel, which yields an
				// empty string.
				BarcodeReaderService scanner = new(this, npConnection.GetNeptuneDal(), tcs);

				// Start scanning
				scanner.PowerOn();
				
				// Wait for BarCode value recieved
				var barcodeValue = await tcs.Task;

				// Return response to client
				return new ReaderResponse
				{
					Data = barcodeValue,
					ReadType = ReadType.Barcode
				};
			}
			catch (EngineException)
			{
				// EngineException is rethrown unchanged; every other exception is logged and
				// wrapped as HardwareFault.
				throw;
			}
			catch (System.Exception e)
			{
				PluginLogger.Log(LoggingLevel.Critical, e.ToString());
				throw new EAException(EAException.EAErrorCode.HardwareFault,
						"Data reading failed", e);
			}
		}

		public void OnConnectionStatusChanged(ConnectionStatus status)
		{
			// Repeating the same status is ignored. For example, two Connected reports in a row
			// raise the event only once.
			if (status != _connectionStatus)
			{
				// Log the status
				PluginLogger.Log(LoggingLevel.Warning, "Connection status changed to: " + status.ToString());
				_connectionStatus = status;
				// Raise connectionstatuschanged event
				ConnectionStatusChanged?.Invoke(status);
			}
		}
	}
}
