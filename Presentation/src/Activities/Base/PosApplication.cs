/*
 * Keeps the process-wide timers and background work that outlive single screens. Auto logoff saves
 * any open transaction and then broadcasts a logoff, which PosActivity handles. Periodic or
 * requested replication runs on a background thread, announced by started, status and ended
 * broadcasts. Those broadcasts drive the replication bar and error dialog in PosActivity. A ping
 * timer marks the server as reachable, and global exception hooks log unhandled errors.
 */
using System;
using System.Threading.Tasks;
using System.Timers;
using Android.App;
using Android.Content;
using Android.Runtime;
using Infrastructure.Data.SQLite.Pos.DataImport;
using Infrastructure.Data.SQLite.Pos.Terminals;
using Infrastructure.Replication.Pos;
using MelriVik.Omni.Domain.DataModel.Base;
using MelriVik.Omni.Domain.DataModel.Pos.Log;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Base;
using Presentation.Models;
using Presentation.Utils;
using Presentation.Utils.Utils;

namespace Presentation.Activities.Base
{
    [Application]
    public class PosApplication : Application
    {
        private System.Timers.Timer autoLogoffTimer;
        private System.Timers.Timer replicationTimer;
        private System.Timers.Timer pingTimer;
        private UtilityRepository utilityRepository;
        private TransactionModel transactionModel;

        /// <summary>
        /// Both constructors run Init, so the timers and repositories exist whichever constructor
        /// the runtime uses.
        /// </summary>
        protected PosApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Init();
        }

        public PosApplication() : base()
        {
            Init();
        }

        private void Init()
        {
            autoLogoffTimer = new System.Timers.Timer();
            replicationTimer = new System.Timers.Timer();
            pingTimer = new System.Timers.Timer();

            utilityRepository = new UtilityRepository();
            // The model is only used to save the current transaction locally before logoff or when
            // the UI is hidden.
            transactionModel = new TransactionModel(this, null);
        }

        public void Login(int autologoffTimeout)
        {
            // A timeout of 0 turns auto logoff off. Otherwise minutes become milliseconds, so 10
            // gives 600000. The timer repeats each interval until Logoff stops it.
            if (autologoffTimeout == 0) { return; }

            autoLogoffTimer.Interval = autologoffTimeout * 1000 * 60;
            autoLogoffTimer.Elapsed += AutoLogoffTimerOnElapsed;
            autoLogoffTimer.Start();
        }

        public void Logoff()
        {
            // Removing the handler as well as stopping keeps a later Login from stacking a second
            // handler.
            autoLogoffTimer.Elapsed -= AutoLogoffTimerOnElapsed;
            autoLogoffTimer.Stop();
        }

        public void StartReplicationTimer()
        {
            // UpdateFrequency is in minutes and 0 disables periodic replication. For example, 15
            // gives a 900000 ms interval.
            int frequency = PreferenceUtils.GetInt(this, "UpdateFrequency", 0);
            if (frequency == 0) { return; }

            replicationTimer.Interval = frequency * 1000 * 60;
            replicationTimer.Elapsed += ReplicationTimerOnElapsed;
            replicationTimer.Start();
        }

        public void StartPingTimer()
        {
            // Fires every 8 seconds until StopPingTimer is called.
            pingTimer.Interval = 8000;
            pingTimer.Elapsed += PingTimerOnElapsed;
            pingTimer.Start();
        }

        public void StopPingTimer()
        {
            pingTimer.Elapsed -= PingTimerOnElapsed;
            pingTimer.Stop();
        }

        public void StartOfflineTimer()
        {
        }

        public void StopOfflineTimer()
        {
        }

        private async void ReplicationTimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            // Full until a full replication has succeeded, incremental after that.
            await Replicate(!PreferenceUtils.GetBool(Application.Context, "FullReplicationDone", false));
        }

        public async void StartReplication(bool fullReplication)
        {
            await Replicate(fullReplication);
        }


        public async Task Replicate(bool fullReplication)
        {
            // Only one replication runs at a time; a call made while one is running returns at
            // once. The flag is cleared only after the ended broadcast.
            if (AppData.IsReplicating) { return; }

            AppData.IsReplicating = true;
            BroadcastUtils.SendBroadcast(Application.Context, "Com.Melrivik.Omni.Pos.ReplicationStarted");
            // Starts the status polling loop, which runs until IsReplicating is cleared below.
            CheckDatabaseStatus();

            Main replicator = new Main("");
            string storeId = PreferenceUtils.GetString(this, "StoreId", "");
            string terminalId = PreferenceUtils.GetString(this, "TerminalId", "");
            int batchSize = PreferenceUtils.GetInt(this, "BatchSize", 100);
            string appId = PreferenceUtils.GetString(this, "ReplicationGuid", "");
            Exception replicationError = null;

            // The blocking replication runs off the calling thread, and its exception is captured
            // rather than thrown. This lets the terminal reload, the ended broadcast and the flag
            // reset run even on failure.
            await Task.Run(() =>
            {
                try
                {
                    replicator.ReplicateAll(appId, storeId, terminalId, fullReplication, batchSize, null);
                    AppData.Terminal = new TerminalRepository().GetTerminal(terminalId);
                    // Set only after a replication completes without throwing, so failed runs keep
                    // the timer doing full replications.
                    PreferenceUtils.SetBool(Application.Context, "FullReplicationDone", true);
                }
                catch (Exception ex)
                {
                    replicationError = ex;
                }
            });

            // The terminal is reloaded whether or not replication succeeded.
            LoadTerminal();
            BroadcastUtils.SendBroadcast(Application.Context, "Com.Melrivik.Omni.Pos.ReplicationEnded");
            AppData.IsReplicating = false;

            if (replicationError != null)
            {
                replicationError = BaseModel.GetInnerException(replicationError);
                BaseModel.LogException(replicationError);

                string message = GetString(Resource.String.replication_failed);
                // A service exception whose status code is 200 gets its own message; any other
                // error gets the general failure text.
                if (replicationError is LSOmniException omniException && (int)omniException.StatusCode == 200)
                {
                    message = GetString(Resource.String.replication_failed_status);
                }
                SendBroadcast("ReplicationError", message);
            }
        }

        private void LoadTerminal()
        {
            string terminalId = PreferenceUtils.GetString(Application.Context, "TerminalId", "");
            AppData.Terminal = new TerminalModel(this).GetTerminal(terminalId);
        }

        private async void CheckDatabaseStatus()
        {
            // Polls every 500 ms while replicating. Each non-empty table status is saved for
            // screens that resume later and broadcast to the replication bar.
            await Task.Run(async () =>
            {
                int batchSize = PreferenceUtils.GetInt(Application.Context, "BatchSize", 0);
                string status = new ReplicationStatusRepository().GetLastUpdatingTableStatus(batchSize);
                if (!string.IsNullOrEmpty(status))
                {
                    AppData.LastReplicationMessage = status;
                    SendBroadcast("Com.Melrivik.Omni.Pos.ReplicationStatusUpdated", status);
                }

                await Task.Delay(500);
                if (AppData.IsReplicating)
                {
                    CheckDatabaseStatus();
                }
            });
        }

        private void SendBroadcast(string action, string message)
        {
            LogUtils.Log(message);
            BroadcastUtils.SendBroadcast(Application.Context, action, message);
        }

        private async void AutoLogoffTimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            // An open transaction is saved locally and cleared before the logoff broadcast, so
            // logging off does not lose it.
            if (AppData.Transaction != null)
            {
                await transactionModel.SaveLocalRetailTransaction();
                AppData.Transaction = null;
            }

            BroadcastUtils.SendBroadcast(this, "Com.Melrivik.Omni.Pos.Logoff");
        }

        private void PingTimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            // Only success is reported, so this timer never marks the server as unreachable. Ping
            // failures are swallowed so the repeating timer keeps running.
            try
            {
                if (!string.IsNullOrEmpty(utilityRepository.Ping(3)))
                {
                    AppData.NetworkManagerGetCurrent(Application.Context).SetConnectionStatus(true, NetworkChangeSource.ServerConnection);
                }
            }
            catch (Exception)
            {
            }
        }

        public override void OnCreate()
        {
            base.OnCreate();
            // These three hooks only log; they are removed again in OnTerminate.
            AndroidEnvironment.UnhandledExceptionRaiser += Android_UnhandledExceptionHandler;
            AppDomain.CurrentDomain.UnhandledException += HandleExceptions;
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
        }

        public override void OnTerminate()
        {
            AndroidEnvironment.UnhandledExceptionRaiser -= Android_UnhandledExceptionHandler;
            AppDomain.CurrentDomain.UnhandledException -= HandleExceptions;
            TaskScheduler.UnobservedTaskException -= TaskScheduler_UnobservedTaskException;
            base.OnTerminate();
        }

        public async override void OnTrimMemory([GeneratedEnum] TrimMemory level)
        {
            try
            {
                // UiHidden means the app's UI has left the screen, so the open transaction is
                // saved locally in case the process is later killed. The base call runs in
                // finally, after the save completes or fails.
                if (AppData.Transaction != null && level == TrimMemory.UiHidden)
                {
                    await transactionModel.SaveLocalRetailTransaction();
                }
            }
            catch (Exception e)
            {
                Logger.Log(LogLevel.Error, e);
            }
            finally
            {
                base.OnTrimMemory(level);
            }
        }

        public void ScreenTouched()
        {
            // Stop followed by Start restarts the full interval. It only happens while the timer
            // is running, so touches before login or after logoff start nothing.
            if (autoLogoffTimer.Enabled)
            {
                autoLogoffTimer.Stop();
                autoLogoffTimer.Start();
            }
        }

        private void Android_UnhandledExceptionHandler(object sender, RaiseThrowableEventArgs e)
        {
            Logger.Log(LogLevel.Error, e.Exception);
        }

        private void HandleExceptions(object sender, UnhandledExceptionEventArgs e)
        {
            Logger.Log(LogLevel.Error, (Exception)e.ExceptionObject);
        }

        private void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            Logger.Log(LogLevel.Error, e.Exception);
        }
    }
}
