/*
 * Provides the shared base activity for the point-of-sale screens. It picks the layout and
 * orientation from the "UseLandscape" preference. On resume it registers two broadcast receivers,
 * one for scanner actions and one for everything else, and feeds every intent through the observer
 * list into BroadcastReceived. That method turns barcode, connectivity, logoff and replication
 * broadcasts into reported scans, banner updates, navigation and a replication bar. OnPause undoes
 * each registration and subscription made in OnResume. Flag properties let subclasses opt into
 * barcode scanning, the PED link, the connection banner, auto logoff and staying in front.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Net;
using Android.OS;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.CardView.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.View;
using Java.Util;
using MelveDex.Domain.ExternalAccessoryManagement;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using MelriVik.Omni.Domain.DataModel.Pos.Log;
using Presentation.Dialogs;
using Presentation.Utils;
using Presentation.Utils.Utils;

namespace Presentation.Activities.Base
{
    public class PosActivity : AppCompatActivity, IBroadcastObserver
    {
        /// <summary>
        /// When false, the logoff broadcast is ignored by BroadcastReceived, so this screen stays
        /// open after the auto-logoff timer fires.
        /// </summary>
        protected bool AllowAutoLogoff { get; set; } = true;
        /// <summary>
        /// When true, OnWindowFocusChanged pulls the task back to the front every time the window
        /// loses focus.
        /// </summary>
        protected bool KeepAppOpen { get; set; }
        /// <summary>
        /// Enables scanner start/stop in OnResume/OnPause, the volume-key trigger's effect, and
        /// restarting the scanner when the PED reconnects.
        /// </summary>
        protected bool HasBarcodeScanner { get; set; }
        protected bool HasPED { get; set; }
        /// <summary>
        /// Enables the PED part of the connection banner and the PED connection subscription;
        /// without it only network loss shows the banner.
        /// </summary>
        protected bool HasConnectionBanner { get; set; }

        /// <summary>
        /// Actions matching these strings are moved to the exported scanner receiver in OnResume,
        /// so broadcasts from other apps can reach it; all other actions stay on the non-exported
        /// receiver.
        /// </summary>
        private static readonly string[] ScannerActions =
        {
            "MelriVik.Moto.TC55",
            "melrivik.barcode.honeywell",
            "com.datalogic.decodewedge.decode_action"
        };

        private BroadcastReceiver receiver;
        private BroadcastReceiver scannerReceiver;
        /// <summary>
        /// Overlay view shown by ShowLoadingMessage; null whenever no message is attached to the
        /// window.
        /// </summary>
        private TextView actionBarMessage;

        /// <summary>
        /// The replication bar views can be missing from a layout, so every use checks for null.
        /// </summary>
        private View replicationView;
        private TextView replicationTextView;

        protected int ContentId => Resource.Id.content_frame;
        /// <summary>
        /// Zero means no override; a subclass returns a drawable or color resource id to replace
        /// the window background.
        /// </summary>
        protected virtual int WindowBackgroundColor => 0;

        public virtual bool IsTablet => Resources.GetBoolean(Resource.Boolean.isTablet);

        protected override void OnCreate(Bundle bundle)
        {
            // The logger is initialized before the first log call; orientation is requested before
            // base.OnCreate so the activity starts in the chosen orientation.
            Logger.Init(this);
            Logger.Log(LogLevel.Information, GetType().Name + ":OnCreate");

            SetStartingOrientation();

            AppCompatDelegate.CompatVectorFromResourcesEnabled = true;
            base.OnCreate(bundle);

            if (WindowBackgroundColor != 0)
            {
                Window.SetBackgroundDrawableResource(WindowBackgroundColor);
            }

            LocaleUtils.OnCreate(this);

            // Both receivers call AlertObservers, so scanner and general broadcasts reach the same
            // observers.
            receiver = new Receiver(AlertObservers);
            scannerReceiver = new Receiver(AlertObservers);
            SetContentView();
            replicationView = FindViewById(Resource.Id.replication_bar);
            replicationTextView = FindViewById<TextView>(Resource.Id.replication_message);

            // When the layout has its own shadow views, the action bar's elevation is moved onto
            // them and onto the content frame, and the bar itself is flattened to 0. This lets the
            // layout draw the shadows. The step is skipped if either shadow view or the support
            // action bar is missing.
            var statusBarShadow = FindViewById(Resource.Id.statusbar_shadow);
            var actionBarShadow = FindViewById(Resource.Id.actionbar_shadow);
            if (statusBarShadow != null && actionBarShadow != null && SupportActionBar != null)
            {
                ViewCompat.SetElevation(statusBarShadow, SupportActionBar.Elevation);
                ViewCompat.SetElevation(actionBarShadow, SupportActionBar.Elevation);
                ViewCompat.SetElevation(FindViewById(ContentId), SupportActionBar.Elevation);
                SupportActionBar.Elevation = 0;
            }
        }

        protected virtual void SetContentView()
        {
            // Only a tablet with the landscape preference gets the tablet layout; a phone with the
            // preference set still uses the standard layout.
            if (IsTablet && PreferenceUtils.GetBool(this, "UseLandscape", false))
            {
                SetContentView(Resource.Layout.activity_base_tablet);
            }
            else
            {
                SetContentView(Resource.Layout.activity_base);
            }
        }

        public override void OnAttachFragment(AndroidX.Fragment.App.Fragment fragment)
        {
            base.OnAttachFragment(fragment);
            // In the tablet landscape layout the content frame is a CardView, tinted with the
            // attached PosFragment's TabletBackgroundColor; other fragments and layouts leave it
            // alone.
            if (IsTablet && fragment is PosFragment && PreferenceUtils.GetBool(this, "UseLandscape", false))
            {
                CardView cardView = FindViewById<CardView>(ContentId);
                if (cardView != null)
                {
                    cardView.SetCardBackgroundColor((int)(fragment as PosFragment).TabletBackgroundColor);
                }
            }
        }

        protected virtual void SetStartingOrientation()
        {
            // Uses the same preference as SetContentView, so orientation and layout choice stay in
            // step.
            if (PreferenceUtils.GetBool(this, "UseLandscape", false))
            {
                RequestedOrientation = ScreenOrientation.Landscape;
            }
            else
            {
                RequestedOrientation = ScreenOrientation.Portrait;
            }
        }

        protected override void OnResume()
        {
            Logger.Log(LogLevel.Information, GetType().Name + ":OnResume");

            base.OnResume();
            // Connectivity is re-read on every resume, because broadcasts that arrived while
            // paused were not received.
            SetOfflineStatus();

            var filter = new IntentFilter();
            var scannerFilter = new IntentFilter();
            // Each action goes to exactly one filter, while categories are added to both so either
            // receiver matches categorized intents.
            foreach (var action in BroadcastUtils.BroadcastActions)
            {
                if (Array.IndexOf(ScannerActions, action) >= 0)
                    scannerFilter.AddAction(action);
                else
                    filter.AddAction(action);
            }
            foreach (var category in BroadcastUtils.BroadcastCategories)
            {
                filter.AddCategory(category);
                scannerFilter.AddCategory(category);
            }

            // On API 33 and later an exported flag must be given at registration. Only the scanner
            // receiver is exported, because non-exported receivers do not get broadcasts sent by
            // other apps.
            if (OperatingSystem.IsAndroidVersionAtLeast(33)) // Android Tiramisu
            {
                this.RegisterReceiver(receiver, filter, ReceiverFlags.NotExported);
                this.RegisterReceiver(scannerReceiver, scannerFilter, ReceiverFlags.Exported);
            }
            else
            {
                this.RegisterReceiver(receiver, filter);
                this.RegisterReceiver(scannerReceiver, scannerFilter);
            }

            // Registering this activity as an observer is what routes received intents into
            // BroadcastReceived; RemoveObserver in OnPause undoes it.
            AddObserver(this);

            // Connection setup is only attempted while the PED is not connected, and
            // CheckConnectionStatus further requires HasPED.
            if (AppData.SettingsService.PedConnectionStatus != ConnectionStatus.Connected)
                CheckConnectionStatus();

            if (HasBarcodeScanner)
            {
                // Subscribed here and unsubscribed in OnPause so a paused activity does not report
                // scans; adding twice without the matching removal would report each scan twice.
                AppData.SettingsService.OnBarcodeScanned += PedOnBarcodeScanned;
                StartBarcodeScanner();
            }

            if (HasConnectionBanner)
            {
                SetConnectionStatusBar();
                AppData.SubscribeToPedConnection(ConnectionStatusChanged);
            }

            // Restores the replication bar and screen-on flag if replication started while another
            // screen was in front, using the last message stored by the application.
            if (replicationView != null && AppData.IsReplicating)
            {
                replicationView.Visibility = ViewStates.Visible;
                Window.AddFlags(WindowManagerFlags.KeepScreenOn);
                replicationTextView.Text = AppData.LastReplicationMessage;
            }
        }

        protected override void OnPostResume()
        {
            base.OnPostResume();
        }

        protected override void OnPause()
        {
            Logger.Log(LogLevel.Information, GetType().Name + ":OnPause");

            // Only the screen-on flag is dropped here; the bar itself stays in the layout for the
            // next resume.
            if (AppData.IsReplicating)
            {
                Window.ClearFlags(WindowManagerFlags.KeepScreenOn);
            }

            if (HasConnectionBanner)
            {
                AppData.UnsubscribeToPedConnection(ConnectionStatusChanged);
            }

            if (HasBarcodeScanner)
            {
                StopBarcodeScanner();
                AppData.SettingsService.OnBarcodeScanned -= PedOnBarcodeScanned;
            }
            RemoveObserver(this);

            // Receivers must be unregistered on every pause because OnResume registers them again;
            // unregistering a receiver that is not registered throws.
            this.UnregisterReceiver(receiver);
            this.UnregisterReceiver(scannerReceiver);
            // The overlay is added to the window manager directly, so it is removed before the
            // activity leaves the screen.
            RemoveLoadingMessage();
            base.OnPause();
        }

        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            // Volume keys act as a scan trigger and are consumed, so they never change the volume
            // here. Passing true bypasses the OverrideScanEvent check.
            if (e.Action == KeyEventActions.Down && (keyCode == Keycode.VolumeUp || keyCode == Keycode.VolumeDown))
            {
                StartBarcodeScanner(true);
                return true;
            }

            return base.OnKeyDown(keyCode, e);
        }

        /// <summary>
        /// Calls the framework attach without the tablet CardView tinting done by the override.
        /// </summary>
        public void OnAttachFragmentSkipContent(AndroidX.Fragment.App.Fragment fragment)
        {
            base.OnAttachFragment(fragment);
        }

        private async void CheckConnectionStatus()
        {
            // The progress dialog is shown only for PED-enabled screens whose connection has not
            // been initialized, and is dismissed once InitConnection completes. If InitConnection
            // throws, the dialog is not dismissed.
            if (HasPED && !AppData.SettingsService.ConnectionInitialized)
            {
                PosProgressDialog progressDialog = new PosProgressDialog(this);
                progressDialog.SetMessage(Resources.GetString(Resource.String.blik_connecting));
                progressDialog.Show();

                await AppData.SettingsService.InitConnection();
                progressDialog.Dismiss();
            }
        }

        private async void StartBarcodeScanner(bool calledFromVolumeButton = false)
        {
            Logger.Log(LogLevel.Information, GetType().Name + ":StartBarcodeScanner");

            if (AppData.SettingsService.GetBarcodeScanner() != null)
            {
                // If the scanner reports OverrideScanEvent as true, automatic starts from resume
                // or reconnection are skipped and only the volume-key path starts it.
                if (calledFromVolumeButton || !AppData.SettingsService.GetBarcodeScanner().OverrideScanEvent())
                {
                    await AppData.SettingsService.StartBarcodeScanner();
                }
            }
        }

        private void StopBarcodeScanner()
        {
            Logger.Log(LogLevel.Information, GetType().Name + ":StopBarcodeScanner");
            AppData.SettingsService.StopBarcodeScanner();
        }

        /// <summary>
        /// Scans from the PED-attached scanner go to the same reporting call as broadcast scans.
        /// </summary>
        private void PedOnBarcodeScanned(string code, BarcodeType type)
        {
            AppData.ReportBarcodeScanned(code, type, true);
        }

        public void AddObserver(IBroadcastObserver observer)
        {
            observers.Add(observer);
        }

        public void RemoveObserver(IBroadcastObserver observer)
        {
            observers.Remove(observer);
        }

        private void AlertObservers(Intent intent)
        {
            // ForEach walks the list directly, so an observer that adds or removes observers
            // during the callback makes List throw.
            observers.ForEach(x => x.BroadcastReceived(intent));
        }

        public virtual async void BroadcastReceived(Intent intent)
        {
            // Each scanner case reads that scanner's own extra keys. Empty data is dropped, and
            // only the third case trims whitespace.
            switch (intent.Action)
            {
                //Barcode reader
                case "MelriVik.Moto.TC55":
                    if (intent.Extras != null)
                    {
                        BarcodeType barcodeType = BarcodeType.OneDimensional;
                        string decodedData = intent.Extras.GetString("com.motorolasolutions.emdk.datawedge.data_string", string.Empty);
                        string decodedLabel = intent.Extras.GetString("com.motorolasolutions.emdk.datawedge.label_type", string.Empty);
                        // Only the QR label type switches to two-dimensional; EAN13, unknown
                        // labels and a missing label all stay one-dimensional.
                        if (!string.IsNullOrEmpty(decodedLabel))
                        {
                            if (decodedLabel == "LABEL-TYPE-QRCODE")
                            {
                                barcodeType = BarcodeType.TwoDimensional;
                            }
                            else if (decodedLabel == "LABEL-TYPE-EAN13")
                            {
                                barcodeType = BarcodeType.OneDimensional;
                            }
                        }
                        if (!string.IsNullOrEmpty(decodedData))
                        {
                            AppData.ReportBarcodeScanned(decodedData, barcodeType, true);
                        }
                    }
                    break;
                case "melrivik.barcode.honeywell":
                    if (intent.Extras != null)
                    {
                        string barcode = intent.Extras.GetString("data", string.Empty);
                        if (!string.IsNullOrEmpty(barcode))
                        {
                            AppData.ReportBarcodeScanned(barcode, BarcodeType.OneDimensional, true);
                        }
                    }
                    break;
                case "com.datalogic.decodewedge.decode_action":
                    if (intent.Extras != null)
                    {
                        string barcode = intent.Extras.GetString("com.datalogic.decode.intentwedge.barcode_string", string.Empty);
                        if (!string.IsNullOrEmpty(barcode))
                        {
                            AppData.ReportBarcodeScanned(barcode.Trim(), BarcodeType.OneDimensional, true);
                        }
                    }
                    break;

                //Connection status
                case "android.net.conn.CONNECTIVITY_CHANGE":
                    SetOfflineStatus();
                    break;
                case "Com.Melrivik.Omni.Pos.NetworkStatusChanged":
                    SetConnectionStatusBar();
                    // Subclasses receive the network manager's current state, which may combine
                    // network and server reachability.
                    NetworkChanged(AppData.NetworkManagerGetCurrent(this).IsConnected);
                    break;

                //Logon/Logoff status
                case "Com.Melrivik.Omni.Pos.Logoff":
                    if (!AllowAutoLogoff)
                        break;
                    Logoff();
                    break;

                //Replication status
                case "Com.Melrivik.Omni.Pos.ReplicationStarted":
                    Window.AddFlags(WindowManagerFlags.KeepScreenOn);

                    // Layouts without a replication_bar are skipped, as in OnResume.
                    if (replicationView != null)
                        replicationView.Visibility = ViewStates.Visible;
                    break;
                case "Com.Melrivik.Omni.Pos.ReplicationStatusUpdated":
                    if (replicationTextView != null)
                        replicationTextView.Text = intent.GetStringExtra("MessageExtra");
                    break;
                case "Com.Melrivik.Omni.Pos.ReplicationEnded":
                    if (replicationView != null)
                        replicationView.Visibility = ViewStates.Gone;

                    Window.ClearFlags(WindowManagerFlags.KeepScreenOn);
                    break;
                case "ReplicationError":
                    // The dialog is awaited, which is why this handler is async void; other
                    // broadcasts can still be handled while it is open.
                    MelriVik.Omni.GUIExtensions.Android.Dialog.AsyncDialog asyncDialog = new MelriVik.Omni.GUIExtensions.Android.Dialog.AsyncDialog(this);
                    asyncDialog.SetMessage(intent.GetStringExtra("MessageExtra"));
                    asyncDialog.SetPositiveButton(Resource.String.ok);

                    await asyncDialog.Show();
                    break;
            }
        }

        protected void SetOfflineStatus()
        {
            // A connecting network counts as connected, and no active network counts as offline.
            // The result is recorded with the device-network source before the banner is
            // refreshed.
            ConnectivityManager connectivityManager = (ConnectivityManager) GetSystemService(ConnectivityService);
            NetworkInfo networkInfo = connectivityManager.ActiveNetworkInfo;
            bool isConnected = networkInfo != null && networkInfo.IsConnectedOrConnecting;

            AppData.NetworkManagerGetCurrent(this).SetConnectionStatus(isConnected, NetworkChangeSource.NetworkConnection);
            SetConnectionStatusBar();
        }

        protected virtual void Logoff()
        {
            // ClearTop with SingleTop brings an existing home activity to the front and finishes
            // those above it, so it receives the intent with the "Logoff" extra. This activity is
            // then finished as well.
            Intent intent = new Intent();
            intent.SetClass(this, typeof(Presentation.Activities.RetailHome.RetailHomeActivity));
            intent.AddFlags(ActivityFlags.ClearTop);
            intent.AddFlags(ActivityFlags.SingleTop);
            intent.PutExtra("Logoff", true);
            StartActivity(intent);
            Finish();
        }

        private WindowManagerLayoutParams ActionBarLayoutParams
        {
            get
            {
                // The overlay is placed directly below the status bar, using the visible frame's
                // top as the status bar height. Its height is the theme's action bar size, falling
                // back to 0 if the attribute is missing. It is not focusable and uses the toast
                // animation.
                Rect rect = new Rect();
                Window.DecorView.GetWindowVisibleDisplayFrame(rect);
                var statusBarHeight = rect.Top;
                TypedArray styledAttributes = ObtainStyledAttributes(new int[] {Resource.Attribute.actionBarSize});
                var actionBarHeight = styledAttributes.GetDimensionPixelSize(0, 0);
                return new WindowManagerLayoutParams(WindowManagerLayoutParams.MatchParent, actionBarHeight, WindowManagerTypes.ApplicationPanel, WindowManagerFlags.NotFocusable, Format.Translucent)
                {
                    Gravity = GravityFlags.Top,
                    X = 0,
                    Y = statusBarHeight,
                    WindowAnimations = Android.Resource.Style.AnimationToast
                };
            }
        }

        public async void ShowLoadingMessage(string message)
        {
            // Any attached overlay is removed first, which also nulls the field, so a new view
            // with the new text is built. The delayed removal below applies to whatever overlay is
            // attached when the delay ends.
            RemoveLoadingMessage();
            if (actionBarMessage == null)
            {
                actionBarMessage = new TextView(this, null, Resource.Style.ActionBarTextStyle)
                {
                    LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent),
                    Gravity = GravityFlags.Center,
                };
                actionBarMessage.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.white)));
                actionBarMessage.SetBackgroundResource(Resource.Color.login_color);
                actionBarMessage.Text = message;
            }

            WindowManager.AddView(actionBarMessage, ActionBarLayoutParams);
            await Task.Delay(2000); // hide the message after 2 sec
            RemoveLoadingMessage();
        }

        public void RemoveLoadingMessage()
        {
            // A non-null WindowToken means the view is still attached. Clearing the field after
            // removal forces ShowLoadingMessage to build a fresh view next time.
            if (actionBarMessage != null && actionBarMessage.WindowToken != null)
            {
                WindowManager.RemoveViewImmediate(actionBarMessage);
                actionBarMessage = null;
            }
        }

        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            // Every touch-down restarts the auto-logoff countdown through the application, so
            // logoff happens only after a full idle interval.
            if (ev.Action == MotionEventActions.Down)
            {
                var app = Application as PosApplication;
                if (app != null)
                {
                    app.ScreenTouched();
                }
            }
            return base.DispatchTouchEvent(ev);
        }

        public void LoggedIn()
        {
            if (AppData.TerminalGetCurrent(this) != null)
            {
                var app = Application as PosApplication;
                if (app != null)
                {
                    // The timeout is a terminal feature flag in minutes, with 10 as the default.
                    // For example, 10 becomes a 600000 ms timer in PosApplication.Login. Without a
                    // current terminal no timer is started.
                    app.Login(AppData.TerminalGetCurrent(this).Features.GetFlagInt(FeatureFlagName.FlagAutologoffTimeout, 10));
                }
            }
        }

        public void LoggedOff()
        {
            var app = Application as PosApplication;
            if (app != null)
            {
                app.Logoff();
            }
        }

        /// <summary>
        /// These methods only forward to the application, and do nothing when it is not a
        /// PosApplication.
        /// </summary>
        public void StartOfflineTimer()
        {
            var app = Application as PosApplication;
            if (app != null)
            {
                app.StartOfflineTimer();
            }
        }

        public void StopOfflineTimer()
        {
            var app = Application as PosApplication;
            if (app != null)
            {
                app.StopOfflineTimer();
            }
        }

        public void StartReplicationTimer()
        {
            var app = Application as PosApplication;
            if (app != null)
            {
                app.StartReplicationTimer();
            }
        }

        public override void OnWindowFocusChanged(bool hasFocus)
        {
            base.OnWindowFocusChanged(hasFocus);
            // Losing focus while KeepAppOpen is set moves the task back to the front. Below
            // Android 11 (R), system dialogs are also asked to close.
            if (KeepAppOpen && !hasFocus)
            {
                ActivityManager activityManager = (ActivityManager)GetSystemService(ActivityService);
                activityManager.MoveTaskToFront(TaskId, MoveTaskFlags.WithHome);

                if (Build.VERSION.SdkInt < BuildVersionCodes.R)
                {
                    SendBroadcast(new Intent(Intent.ActionCloseSystemDialogs));
                }
            }
        }

        private void ConnectionStatusChanged(object sender, ConnectionStatus connectionStatus)
        {
            SetConnectionStatusBar();

            // A fresh PED connection restarts the scanner, since scanning may depend on that link.
            if (HasBarcodeScanner && connectionStatus == ConnectionStatus.Connected)
            {
                StartBarcodeScanner();
            }
        }

        /// <summary>
        /// Empty hook; subclasses override it to react to the network status broadcast.
        /// </summary>
        protected virtual void NetworkChanged(bool isConnected)
        {
        }

        /// <summary>
        /// Layouts without a connection_banner are untouched. The whole banner hides only when the
        /// network is up and the PED is either not tracked or connected. Otherwise each sub-banner
        /// is shown for its own failing part. For example, with the network up, HasConnectionBanner
        /// true and the PED disconnected, the banner and PED banner show and the network banner
        /// hides.
        /// </summary>
        protected virtual void SetConnectionStatusBar()
        {
            Logger.Log(LogLevel.Information, $"{GetType().Name}:SetConnectionStatusBar - Ped connection status:{AppData.SettingsService.PedConnectionStatus}, Network connected:{AppData.NetworkManagerGetCurrent(this).IsConnected}");

            View connectionBanner = FindViewById(Resource.Id.connection_banner);
            if (connectionBanner != null)
            {
                View networkBanner = FindViewById(Resource.Id.network_banner);
                View pedBanner = FindViewById(Resource.Id.ped_banner);

                if (AppData.NetworkManagerGetCurrent(this).IsConnected && (!HasConnectionBanner || AppData.SettingsService.PedConnectionStatus == ConnectionStatus.Connected))
                {
                    connectionBanner.Visibility = ViewStates.Gone;
                    return;
                }
                connectionBanner.Visibility = ViewStates.Visible;
 
                if (!HasConnectionBanner || AppData.SettingsService.PedConnectionStatus == ConnectionStatus.Connected)
                {
                    pedBanner.Visibility = ViewStates.Gone;
                }
                else
                {
                    pedBanner.Visibility = ViewStates.Visible;
                }

                if (AppData.NetworkManagerGetCurrent(this).IsConnected)
                {
                    networkBanner.Visibility = ViewStates.Gone;
                }
                else
                {
                    networkBanner.Visibility = ViewStates.Visible;
                }
            }
        }

        /// <summary>
        /// Observers of this activity only; the activity adds itself on resume and removes itself
        /// on pause.
        /// </summary>
        private readonly List<IBroadcastObserver> observers = new List<IBroadcastObserver>();
    }
}
