/*
 * Shows stored log entries in a list and offers menu actions to export logs, share or copy the
 * app's SQLite database, and import a replacement database. OnCreateView wires the list, adapter
 * and activity-result launcher. OnResume and level changes call LoadLogs, which fills the shared
 * logs field from LogService, filtered by the saved display level and the fragment's LogType.
 * Sharing first writes that list to a text file or copies the database into the app's external
 * files folder. It then hands the file to an ACTION_SEND chooser through a FileProvider URI, while
 * import picks a document and replaces the live database file in OnActivityResult.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Activity.Result.Contract;
using AndroidX.Activity.Result;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.DataModel.Pos.Log;
using MelriVik.Omni.Domain.Services.Pos.Log;
using MelriVik.Omni.GUIExtensions.Android.Dialog;
using Presentation.Activities.Base;
using Presentation.Adapters;
using Presentation.Utils.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Environment = System.Environment;
using Infrastructure.Data.SQLite.Pos.Log;

namespace Presentation.Activities.Log
{
    /// <summary>
    /// Besides showing logs, the fragment is the listener for the log-level popup and the callback
    /// that receives the import picker's result.
    /// </summary>
    public class LogFragment : PosFragment, PopupMenu.IOnMenuItemClickListener, IActivityResultCallback
    {
        private LogService logService;
        private ActivityResultLauncher importDbResultLauncher;
        LogAdapter adapter;
        /// <summary>
        /// Holds the last list loaded by LoadLogs; SaveTextLogs writes exactly these entries, so an
        /// export matches the filter currently shown.
        /// </summary>
        List<MelriVik.Omni.Domain.DataModel.Pos.Log.Log> logs;
        RecyclerView recyclerView;
        /// <summary>
        /// Selects which log source the service queries; it is set once per view from the fragment
        /// arguments.
        /// </summary>
        private LogType logType;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            logService = new LogService(new LogRepository());

            HasOptionsMenu = true;
            View view = ViewUtils.Inflate(inflater, Resource.Layout.logPlugin, null);

            // The argument carries the enum's integer value; without it the fragment falls back to
            // WriteToSessionAndDevice.
            if (Arguments != null && Arguments.ContainsKey("LogType"))
            {
                logType = (LogType)Arguments.GetInt("LogType");
            }
            else
            {
                logType = LogType.WriteToSessionAndDevice;
            }

            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.logRecyclerView);
            recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            recyclerView.HasFixedSize = true;
            recyclerView.AddItemDecoration(new DefaultItemDecoration(Resources.GetDimensionPixelSize(Resource.Dimension.default_spacing)));

            adapter = new LogAdapter(LogClickedListener);
            recyclerView.SetAdapter(adapter);

            // Registration happens while the view is created, before the fragment starts, as the
            // Activity Result API requires; picker results come back to OnActivityResult on this
            // instance.
            importDbResultLauncher = RegisterForActivityResult(new ActivityResultContracts.StartActivityForResult(), this);

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Reloading on every resume keeps the list current, for example after returning from
            // the mail chooser.
            LoadLogs();
        }

        /// <summary>
        /// Declared async void so UI callbacks can call it; failures from reading the preference or
        /// running the query are caught here and shown in a dialog instead of reaching the caller.
        /// </summary>
        public async void LoadLogs()
        {
            try
            {
                // This is the same preference that OnMenuItemClick writes and OnCreateOptionsMenu
                // reads.
                LogLevel logLevel = (LogLevel)PreferenceUtils.GetInt(Activity, "LogLevelDisplay");

                logs = await logService.GetAsync(logLevel, logType);

                adapter.SetItems(logs);
            }
            catch (Exception)
            {
                await new AsyncDialog(Activity)
                    .SetMessage(Resource.String.error_dialog_message)
                    .SetPositiveButton(Resource.String.dialog_positive_button).Show();
            }
        }

        async void LogClickedListener(MelriVik.Omni.Domain.DataModel.Pos.Log.Log log)
        {
            // The title uses the full date-time pattern "F", and the stack trace follows the
            // message after one blank line.
            await new AsyncDialog(Activity).SetTitle(log.TimeStamp.ToString("F"))
                .SetMessage(log.Message + System.Environment.NewLine + System.Environment.NewLine + log.Stacktrace)
                .SetPositiveButton(Resource.String.dialog_positive_button).Show();
        }

        private void SaveTextLogs()
        {
            // SendEmail shares this same path, so the two file names must stay in step.
            string filePath = Path.Combine(Activity.GetExternalFilesDir(null).Path, "android_logs.txt");

            // Deleting first means the append-mode writer below starts from an empty file, so the
            // export holds only this run's entries.
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }

            using (StreamWriter stream = new StreamWriter(filePath, true))
            {
                StringBuilder sb = new StringBuilder();

                // Each entry becomes the timestamp, the message and a blank line, then the stack
                // trace and two blank lines if one exists, then a dashed separator and blank
                // lines.
                foreach (var log in logs)
                {
                    sb.Append(log.TimeStamp.ToString("F") + System.Environment.NewLine + log.Message
                              + System.Environment.NewLine + System.Environment.NewLine);
                    if (!string.IsNullOrEmpty(log.Stacktrace))
                    {
                        sb.Append(log.Stacktrace + System.Environment.NewLine +
                                  System.Environment.NewLine + System.Environment.NewLine);
                    }
                    sb.Append("------------------------------------------------------" + Environment.NewLine + Environment.NewLine + Environment.NewLine);
                }

                stream.Write(sb.ToString());
            }
        }

        private void SendEmailAndDatabase()
        {
            // This reads the copy that CopyDatabase leaves in the external files folder under the
            // same name, so CopyDatabase has to run first.
            var dbPath = Path.Combine(Activity.GetExternalFilesDir(null).Path, "MelriVikMobilePos.db3");

            var intent = new Android.Content.Intent(Android.Content.Intent.ActionSend);

            Java.IO.File file = new Java.IO.File(dbPath);
            // The authority has to match the FileProvider declared for the app or GetUriForFile
            // throws, which SendLogsAndDatabase reports as a sending error.
            Android.Net.Uri uri = FileProvider.GetUriForFile(Activity, "com.melrivik", file);

            intent.PutExtra(Android.Content.Intent.ExtraSubject, "Logger");
            intent.PutExtra(Android.Content.Intent.ExtraStream, uri);
            // The message/rfc822 type steers the chooser toward mail apps.
            intent.SetType("message/rfc822");
            Android.Content.Intent email = Android.Content.Intent.CreateChooser(intent, "Send mail...");
            // Lets the app picked in the chooser read the shared content URI.
            email.SetFlags(Android.Content.ActivityFlags.GrantReadUriPermission);
            Activity.StartActivity(email);
        }

        private void SendEmail()
        {
            var filePath = Path.Combine(Activity.GetExternalFilesDir(null).Path, "android_logs.txt");
            var intent = new Android.Content.Intent(Android.Content.Intent.ActionSend);

            Java.IO.File file = new Java.IO.File(filePath);
            // Marks the text file readable for all users before it is shared.
            file.SetReadable(true, false);
            Android.Net.Uri uri = FileProvider.GetUriForFile(Activity, "com.melrivik", file);

            intent.PutExtra(Android.Content.Intent.ExtraSubject, "Logger");
            intent.PutExtra(Android.Content.Intent.ExtraStream, uri);
            intent.SetType("message/rfc822");
            Android.Content.Intent email = Android.Content.Intent.CreateChooser(intent, "Send mail...");
            email.SetFlags(Android.Content.ActivityFlags.GrantReadUriPermission);
            Activity.StartActivity(email);
        }

        private void CopyDatabase()
        {
            Java.IO.File sdcard = Activity.GetExternalFilesDir(null);
            // If the folder is not writable, nothing is copied and no error is raised.
            if (sdcard.CanWrite())
            {
                string currentDBName = "MelriVikMobilePos.db3";
                Java.IO.File currentDB = new Java.IO.File(SqliteHelper.DatabaseFilePath);
                Java.IO.File backupDB = new Java.IO.File(sdcard, currentDBName);

                if (backupDB.Exists())
                {
                    backupDB.Delete();
                }

                if (currentDB.Exists())
                {
                    var src = new Java.IO.FileInputStream(currentDB).Channel;
                    var dst = new Java.IO.FileOutputStream(backupDB).Channel;
                    // Copies the whole file channel to channel, from offset 0 for src.Size()
                    // bytes.
                    dst.TransferFrom(src, 0, src.Size());
                    src.Close();
                    dst.Close();
                }
            }
        }

        private void CopyDbToDocuments()
        {
            Java.IO.File documentsFolder = Activity.GetExternalFilesDir(Android.OS.Environment.DirectoryDocuments);
            if (documentsFolder.CanWrite())
            {
                string currentDBName = "MelriVikMobilePos.db3";
                Java.IO.File currentDB = new Java.IO.File(SqliteHelper.DatabaseFilePath);
                Java.IO.File newDB = new Java.IO.File(documentsFolder, currentDBName);

                if (newDB.Exists())
                {
                    newDB.Delete();
                }

                if (currentDB.Exists())
                {
                    var src = new Java.IO.FileInputStream(currentDB).Channel;
                    var dst = new Java.IO.FileOutputStream(newDB).Channel;
                    dst.TransferFrom(src, 0, src.Size());
                    src.Close();
                    dst.Close();
                }

                // The toast appears whenever the folder is writable, even when there was no live
                // database file to copy.
                Toast.MakeText(Activity, Resource.String.database_copied_to,
                    ToastLength.Short)?.Show();
            }
        }

        void ImportDatabase()
        {
            // Opens the system document picker for any openable file type; the chosen file reaches
            // OnActivityResult through importDbResultLauncher.
            Android.Content.Intent intent = new Android.Content.Intent(Android.Content.Intent.ActionOpenDocument);
            intent.AddCategory(Android.Content.Intent.CategoryOpenable);
            intent.SetType("*/*");
            importDbResultLauncher.Launch(intent);
        }

        public void OnActivityResult(Java.Lang.Object result)
        {
            ActivityResult resultObj = (ActivityResult)result;
            // A cancelled or failed pick returns without touching the database.
            if (resultObj.ResultCode == (int)Android.App.Result.Ok)
            {
                var uri = resultObj.Data.Data;
                if (uri != null)
                {
                    // The picked file is copied beside the live database first. The live database
                    // is replaced only after that copy completes, so a failed open or copy leaves
                    // it untouched.
                    var currentDB = new Java.IO.File(SqliteHelper.DatabaseFilePath);
                    var tempDB = new Java.IO.File(SqliteHelper.DatabaseFilePath + ".import");
                    try
                    {
                        var input = Activity.ContentResolver.OpenFileDescriptor(uri, "r");

                        var src = new Java.IO.FileInputStream(input.FileDescriptor).Channel;
                        var dst = new Java.IO.FileOutputStream(tempDB).Channel;
                        dst.TransferFrom(src, 0, src.Size());
                        src.Close();
                        dst.Close();
                        input.Close();

                        if (currentDB.Exists())
                            currentDB.Delete();
                        tempDB.RenameTo(currentDB);
                    }
                    catch (Exception)
                    {
                        // Removes a partly written temporary copy so the next import starts from
                        // nothing.
                        if (tempDB.Exists())
                            tempDB.Delete();
                        Toast.MakeText(Activity, Resource.String.globalGeneralError,
                            ToastLength.Short)?.Show();
                    }
                }
            }
        }

        public async void SendLogs()
        {
            try
            {
                // The order matters because the text file must exist before SendEmail builds a URI
                // for it.
                SaveTextLogs();
                SendEmail();
            }
            catch (Exception)
            {
                await new AsyncDialog(Activity)
                    .SetMessage(Resource.String.error_sending_logs_dialog_message)
                    .SetPositiveButton(Resource.String.dialog_positive_button).Show();
            }
        }

        public async void SendLogsAndDatabase()
        {
            try
            {
                SaveTextLogs();
                // CopyDatabase places the file that SendEmailAndDatabase then shares; an exception
                // in any of the three steps shows the same error dialog.
                CopyDatabase();
                SendEmailAndDatabase();
            }
            catch (Exception)
            {
                await new AsyncDialog(Activity)
                    .SetMessage(Resource.String.error_sending_logs_dialog_message)
                    .SetPositiveButton(Resource.String.dialog_positive_button).Show();
            }
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            inflater.Inflate(Resource.Menu.log_menu_main, menu);
            inflater.Inflate(Resource.Menu.menu_loglevel, menu);

            // The action title shows the saved level, and any value other than Error or Debug is
            // shown as All.
            LogLevel logLevel = (LogLevel)PreferenceUtils.GetInt(Activity, "LogLevelDisplay");
            string logLevelText = GetString(Resource.String.logLevel_all);
            if (logLevel == LogLevel.Error)
                logLevelText = GetString(Resource.String.logLevel_error);
            if (logLevel == LogLevel.Debug)
                logLevelText = GetString(Resource.String.logLevel_debug);

            menu.FindItem(Resource.Id.action_log_level).SetTitle(logLevelText);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.sendLogs:
                    SendLogs();
                    return true;
                case Resource.Id.sendLogsAndDatabase:
                    SendLogsAndDatabase();
                    return true;
                case Resource.Id.action_import_db:
                    ImportDatabase();
                    return true;
                case Resource.Id.action_log_level:
                    // The popup is anchored on the toolbar view of the log-level action; the
                    // chosen entry is handled in OnMenuItemClick.
                    PopupMenu popup = new PopupMenu(Activity, Activity.FindViewById(Resource.Id.action_log_level), GravityFlags.Right);
                    popup.SetOnMenuItemClickListener(this);
                    popup.Menu.Add(Resource.String.logLevel_error);
                    popup.Menu.Add(Resource.String.logLevel_debug);
                    popup.Menu.Add(Resource.String.logLevel_all);
                    popup.Show();
                    return base.OnOptionsItemSelected(item);
                case Resource.Id.action_copy_db_to_documents:
                    CopyDbToDocuments();
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        public bool OnMenuItemClick(IMenuItem item)
        {
            // The level is recovered by comparing the item's title with the localized strings
            // added in OnOptionsItemSelected; text that matches neither means All.
            string logLevelText = item.ToString();
            LogLevel logLevel = LogLevel.All;
            if (logLevelText == GetString(Resource.String.logLevel_error))
                logLevel = LogLevel.Error;
            if (logLevelText == GetString(Resource.String.logLevel_debug))
                logLevel = LogLevel.Debug;

            PreferenceUtils.SetInt(Activity, "LogLevelDisplay", (int)logLevel);

            // Invalidating the options menu reruns OnCreateOptionsMenu, so the action title shows
            // the new level.
            Activity.InvalidateOptionsMenu();

            LoadLogs();
            return true;
        }
    }
}
