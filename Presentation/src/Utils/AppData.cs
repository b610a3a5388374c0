using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Infrastructure.Devices.Printer.Base;
using MelveDex.Domain.ExternalAccessoryManagement;
using MelveDex.Factory.Droid;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions;
using MelriVik.Omni.Domain.Services.Pos.Setting;
using Presentation.Models;
using Presentation.Utils.Utils;

namespace Presentation.Utils
{
    /// <summary>
    /// State shared by the screens for as long as the app runs: the open sale, the terminal with
    /// its logged-in staff, the printer, the network state and the accessory settings.
    /// </summary>
    public static class AppData
    {
        private static NetworkManager networkManager;
        private static SettingsService settingsService;
        private static readonly List<Action<string, BarcodeType>> scannerSubscribers = new List<Action<string, BarcodeType>>();
        private static string lastBarcode;
        private static BarcodeType lastBarcodeType;

        public static RetailTransaction Transaction { get; set; }
        private static Terminal terminal;

        /// <summary>
        /// A terminal read again (replication reloads it) keeps the staff logged in on it.
        /// </summary>
        public static Terminal Terminal
        {
            get => terminal;
            set
            {
                if (value != null && value.Staff == null)
                {
                    value.Staff = terminal?.Staff;
                }
                terminal = value;
            }
        }
        public static PrinterBase Printer { get; set; }
        public static bool IsReplicating { get; set; }
        public static string LastReplicationMessage { get; set; }

        /// <summary>
        /// An object handed from one screen to the next one it starts.
        /// </summary>
        public static object ActivityData { get; set; }

        /// <summary>
        /// The terminal is read from the local database the first time, by the "TerminalId"
        /// setting, and kept until replication reloads it.
        /// </summary>
        public static Terminal TerminalGetCurrent(Context context)
        {
            if (Terminal == null)
            {
                Terminal = new TerminalModel(context).GetTerminal(PreferenceUtils.GetString(context, "TerminalId", ""));
            }
            return Terminal;
        }

        public static NetworkManager NetworkManagerGetCurrent(Context context)
        {
            if (networkManager == null)
            {
                networkManager = new NetworkManager(context.ApplicationContext ?? context);
            }
            return networkManager;
        }

        /// <summary>
        /// Starts with the payment provider chosen in the settings ("SelectedExternalAccessory").
        /// </summary>
        public static SettingsService SettingsService
        {
            get
            {
                if (settingsService == null)
                {
                    settingsService = new SettingsService((ExternalAccessoryType)PreferenceUtils.GetInt(Application.Context, "SelectedExternalAccessory"));
                }
                return settingsService;
            }
        }

        public static void SubscribeToPedConnection(EventHandler<ConnectionStatus> handler)
        {
            SettingsService.PedConnectionStatusChanged += handler;
        }

        public static void UnsubscribeToPedConnection(EventHandler<ConnectionStatus> handler)
        {
            SettingsService.PedConnectionStatusChanged -= handler;
        }

        public static void SubscribeToScanner(Action<string, BarcodeType> handler)
        {
            scannerSubscribers.Add(handler);
        }

        public static void UnsubscribeToScanner(Action<string, BarcodeType> handler)
        {
            scannerSubscribers.Remove(handler);
        }

        /// <summary>
        /// A scan goes to every subscribed screen. With none subscribed it is kept, when asked, for
        /// the next screen that checks for it.
        /// </summary>
        public static void ReportBarcodeScanned(string code, BarcodeType type, bool keepIfUnhandled)
        {
            if (scannerSubscribers.Count > 0)
            {
                foreach (var subscriber in scannerSubscribers.ToList())
                {
                    subscriber(code, type);
                }
            }
            else if (keepIfUnhandled)
            {
                lastBarcode = code;
                lastBarcodeType = type;
            }
        }

        /// <summary>
        /// A kept scan is handed to the subscribers when deliver is true and dropped otherwise.
        /// </summary>
        public static void CheckLastBarcode(bool deliver)
        {
            string code = lastBarcode;
            lastBarcode = null;
            if (deliver && code != null)
            {
                ReportBarcodeScanned(code, lastBarcodeType, false);
            }
        }
    }
}
