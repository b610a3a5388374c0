/*
 * Base fragment that ties into its host activity's broadcast observers, the shared barcode scanner
 * and network status. On resume it reports the current connection state, registers as an observer
 * and, if HasBarcodeScanner is set, subscribes to scans; OnPause undoes both registrations. Scans
 * are posted to the UI thread and routed to QrCodeScanned or BarcodeScanned, which subclasses
 * override along with NetworkChangedAsync.
 */
using Android.Content;
using Android.Graphics;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using MelveDex.Domain.ExternalAccessoryManagement;
using MelriVik.Omni.Domain.DataModel.Pos.Log;
using MelriVik.Omni.Domain.Services.Pos.Log;
using PaymentService;
using Presentation.Activities.RetailItemSearch;
using Presentation.Activities.RetailScanLookup;
using Presentation.Utils;
using System;

namespace Presentation.Activities.Base
{
    public class PosFragment : Fragment, IBroadcastObserver
    {        
        LogService logService;

        /// <summary>
        /// Keep this value the same between OnResume and OnPause, since each reads it to decide
        /// whether to subscribe or unsubscribe the scan handler.
        /// </summary>
        public bool HasBarcodeScanner { get; set; }
        public virtual Android.Graphics.Color TabletBackgroundColor
        {
            get { return new Android.Graphics.Color(ContextCompat.GetColor(Activity, Resource.Color.colorDarkSecond)); }
        }

        public override void OnResume()
        {
            base.OnResume();
            NetworkChangedAsync(AppData.NetworkManagerGetCurrent(Activity).IsConnected);
            (Activity as PosActivity)?.AddObserver(this);
            if (HasBarcodeScanner)
            {
                AppData.SubscribeToScanner(HandleBarcodeScanned);
                // The item search fragment inside the scan lookup activity passes false to
                // CheckLastBarcode; every other case passes true.
                if (this is RetailItemSearchFragment && Activity is RetailScanLookupActivity)
                {
                    AppData.CheckLastBarcode(false);
                } else
                {
                    AppData.CheckLastBarcode(true);
                }
            }
        }

        public override void OnPause()
        {
            if (HasBarcodeScanner)
            {
                AppData.UnsubscribeToScanner(HandleBarcodeScanned);
            }
            (Activity as PosActivity)?.RemoveObserver(this);
            base.OnPause();
        }

        public virtual void BroadcastReceived(Intent intent)
        {
            if (intent.Action == "Com.Melrivik.Omni.Pos.NetworkStatusChanged")
                NetworkChangedAsync(AppData.NetworkManagerGetCurrent(Activity).IsConnected);
        }

        public void HandleBarcodeScanned(string code, BarcodeType type)
        {
            // Handling is posted to the UI thread before dispatch; QR codes go only to
            // QrCodeScanned and return before reaching BarcodeScanned.
            Activity.RunOnUiThread(() => 
            {
                if (type == BarcodeType.QrCode)
                {
                    QrCodeScanned(code);
                    return;
                }

                BarcodeScanned(code, type);
            });
        }

        protected virtual void BarcodeScanned(string code, BarcodeType type)
        {
        }

        protected virtual void QrCodeScanned(string qrCode)
        {
        }

        protected virtual void NetworkChangedAsync(bool isConnected)
        {
        }
        

        /// <summary>
        /// The log service is created lazily on first use, and any exception from SaveAsync is
        /// caught and discarded so logging does not throw to the caller.
        /// </summary>
        protected async void LogError(Exception exception)
        {
            if (logService == null)
            {
                logService = new LogService(new Infrastructure.Data.SQLite.Pos.Log.LogRepository());
            }

            try
            {
                await logService.SaveAsync(new MelriVik.Omni.Domain.DataModel.Pos.Log.Log
                {
                    LogType = LogType.System,
                    LogLevel = LogLevel.Error,
                    Message = exception.Message,
                    Stacktrace = exception.StackTrace,
                });
            }
            catch (Exception)
            {
            }
        }
    }
}
