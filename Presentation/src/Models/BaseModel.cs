/*
 * Serves as the shared base for presentation models: it holds an Android context and an optional
 * refresh listener, and offers toast, dialog, broadcast and busy-indicator helpers. It also turns
 * exceptions into localized user-facing messages. On the error path, HandleUIException or
 * HandleUIExceptionAsync unwraps an AggregateException and writes the message and stack trace to
 * LogUtils. It then resolves a localized string through GetExceptionErrorMessage and its two
 * code-specific helpers, stores a log record through LogError, and shows the message in a dialog
 * only if both the caller and the constructor's showErrors flag allow it. Message lookup has a
 * side effect: an unreachable-service status also marks the network connection as down.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Widget;
using AndroidX.AppCompat.App;
using Infrastructure.Data.SQLite.Pos;
using Infrastructure.Data.SQLite.Pos.Log;
using MelveDex.Domain.EFT;
using MelveDex.Domain.ExternalAccessoryManagement;
using MelriVik.Omni.Domain.DataModel.Base;
using MelriVik.Omni.Domain.DataModel.Pos.DTO;
using MelriVik.Omni.Domain.DataModel.Pos.Log;
using MelriVik.Omni.Domain.DataModel.Pos.Payments.Exception;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions.Exceptions;
using MelriVik.Omni.Domain.Services.Pos.Log;
using MelriVik.Omni.GUIExtensions.Android.Dialog;
using Presentation.Activities.Base;
using Presentation.Utils;
using Presentation.Utils.Utils;
using Exception = System.Exception;

namespace Presentation.Models
{
    public class BaseModel
    {
        /// <summary>
        /// Created by LogError on its first call and reused afterwards; it stays null until an
        /// error is logged through this instance.
        /// </summary>
        private LogService logService;
        /// <summary>
        /// When false, both HandleUIException variants still log and return the message but never
        /// show a dialog, whatever displayAlert says.
        /// </summary>
        private readonly bool showErrors;
        /// <summary>
        /// Used for string resources, toasts, dialogs and terminal lookups; the synchronous dialog
        /// helpers act only when it is a PosActivity, and HandleUIExceptionAsync returns early when
        /// it is null.
        /// </summary>
        protected readonly Context Context;
        /// <summary>
        /// May be null, in which case ShowIndicator does nothing.
        /// </summary>
        protected readonly IRefreshListener RefreshListener;

        /// <summary>
        /// The defaults give a model with no progress indicator that shows error dialogs; passing
        /// showErrors as false keeps error handling to logging and returning the message.
        /// </summary>
        public BaseModel(Context context, IRefreshListener refreshListener = null, bool showErrors = true)
        {
            Context = context;
            RefreshListener = refreshListener;
            this.showErrors = showErrors;
        }

        protected void SendBroadcast(string action)
        {
            BroadcastUtils.SendBroadcast(Context, action);
        }

        protected void ShowIndicator(bool show)
        { 
            RefreshListener?.ShowIndicator(show);
        } 

        public void ShowToast(int messageId)
        {
            Toast.MakeText(Context, messageId, ToastLength.Short).Show();
        }

        public void ShowToast(string message)
        {
            Toast.MakeText(Context, message, ToastLength.Short).Show();
        }

        public void ShowDialog(int messageId, Action onPositiveClicked = null)
        {
            // Only a PosActivity context shows the dialog; for any other context the call does
            // nothing and onPositiveClicked is never invoked. The builder runs inside
            // RunOnUiThread, so this can be called from a background thread and returns before the
            // dialog appears.
            if (Context is PosActivity)
            {
                ((PosActivity)Context).RunOnUiThread(() =>
                { 
                    AlertDialog.Builder dialog = new AlertDialog.Builder(Context);
                    dialog.SetMessage(messageId);
                    // The callback runs only when OK is pressed; closing the dialog any other way
                    // skips it.
                    dialog.SetPositiveButton(Resource.String.Ok, (sender, args) => { onPositiveClicked?.Invoke(); });
                    dialog.Show();
                }); 
            }
        }

        public void ShowDialog(string message, Action onPositiveClicked = null)
        {
            // Same as the resource-id overload but with literal text; HandleUIException uses this
            // overload to show the message it resolved.
            if (Context is PosActivity)
            {
                ((PosActivity)Context).RunOnUiThread(() =>
                {
                    AlertDialog.Builder dialog = new AlertDialog.Builder(Context);
                    dialog.SetMessage(message);
                    dialog.SetPositiveButton(Resource.String.Ok, (sender, args) => { onPositiveClicked?.Invoke(); });
                    dialog.Show();
                });
            }
        }

 
        public async Task ShowDialogAsync(int messageId)
        {
            // Unlike ShowDialog, this neither checks for a PosActivity nor posts to the UI thread,
            // and it awaits the task returned by AsyncDialog.Show before completing, which is what
            // holds back HandleUIExceptionAsync's own return.
            AsyncDialog dialog = new AsyncDialog(Context);
            dialog.SetMessage(messageId);
            dialog.SetPositiveButton(Resource.String.Ok);
            await dialog.Show();
        }

        public async Task ShowDialogAsync(string message)
        {
            // String counterpart of the overload above, used by HandleUIExceptionAsync for its
            // mapped message.
            AsyncDialog dialog = new AsyncDialog(Context);
            dialog.SetMessage(message);
            dialog.SetPositiveButton(Resource.String.Ok);
            await dialog.Show();
        }

        #region Exception handling, logging

        public static Exception GetInnerException(Exception exception)
        {
            // Only the first inner exception of an AggregateException is kept, so further failures
            // inside the aggregate are not reported. For example, a task failure wrapping a single
            // POSSQLException returns that POSSQLException, and its status code then drives the
            // message. Any other exception, including null, passes through unchanged.
            var aggrEx = exception as AggregateException;
            if (aggrEx != null)
            {
                return aggrEx.InnerException;
            }
            return exception;
        }

        /// <summary>
        /// Static, so it can be used without a model instance; it builds a new LogService on every
        /// call. Being async void, it returns before the record is saved, and callers cannot
        /// observe a save failure.
        /// </summary>
        public static async void LogException(Exception ex)
        {
            ex = GetInnerException(ex);
            LogUtils.Log(ex.Message);
            // A stack trace is null for an exception that was created but never thrown, so it is
            // written only when present.
            if (ex.StackTrace != null) LogUtils.Log(ex.StackTrace);

            // Stored as a File-type Error entry, the same shape LogError writes, but with only the
            // exception's own message.
            await new LogService(new LogRepository()).SaveAsync(new Log
            {
                Stacktrace = ex.StackTrace,
                Message = ex.Message,
                LogLevel = LogLevel.Error,
                LogType = LogType.File
            });
        }

        /// <summary>
        /// Returns the chosen text even when no dialog is shown, so callers can display it
        /// elsewhere. A non-null userMessage, even an empty one, replaces the mapped message, while
        /// the exception is still logged in full.
        /// </summary>
        public string HandleUIException(Exception ex, bool displayAlert = true, string userMessage = null, Action onPositiveClicked = null)
        {
            ex = GetInnerException(ex);
            LogUtils.Log(ex.Message);
            LogUtils.Log(ex.StackTrace);
            string msg = "";
            if (userMessage != null)
            {
                msg = userMessage;
            }
            else
                msg = GetExceptionErrorMessage(Context, ex);

            // Logged with an empty prefix, so the stored message is just the exception's own
            // message; LogError is async void, so this line does not wait for the save.
            LogError(ex, "");

            // Both flags must be true: displayAlert is chosen per call, showErrors per model.
            if (displayAlert && showErrors)
            {
                // ShowDialog posts to the UI thread, so this method returns before the user
                // reacts; onPositiveClicked fires only on OK, and never when the context is not a
                // PosActivity.
                ShowDialog(msg, onPositiveClicked);
            }

            return msg;
        }


        /// <summary>
        /// Asynchronous variant with no user-message override; callers that await it continue only
        /// after ShowDialogAsync completes.
        /// </summary>
        public async Task<string> HandleUIExceptionAsync(Exception ex, bool displayAlert = true)
        {
            // Without a context there are no resources to map a message from, so it returns an
            // empty string without logging anything.
            if (Context == null)
            {
                return "";
            }
            ex = GetInnerException(ex);
            LogUtils.Log(ex.Message);
            LogUtils.Log(ex.StackTrace);
            string msg = "";
            msg = GetExceptionErrorMessage(Context, ex);

            LogError(ex, "");

            if (displayAlert && showErrors)
            {
                await ShowDialogAsync(msg);
            }

            return msg;
        }

        /// <summary>
        /// Public and async void, so callers cannot await it. Example: message "Sync" with an
        /// exception whose Message is "Timeout" is stored as "Sync", a newline, then "Timeout"; an
        /// empty or null message stores only "Timeout".
        /// </summary>
        public async void LogError(Exception exception, string message = "")
        {
            if (logService == null)
            {
                logService = new LogService(new LogRepository());
            }

            // A failure while composing or saving inside this block is swallowed and does not
            // reach the caller, so logging an error cannot raise a second one here.
            try
            {
                var sMessage = string.Empty;
                if (!string.IsNullOrEmpty(message))
                {
                    sMessage += message + Environment.NewLine;
                }
                sMessage += exception.Message;
                await logService.SaveAsync(new Log { LogType = LogType.File, LogLevel = LogLevel.Error, Message = sMessage, Stacktrace = exception.StackTrace });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Checks run in order using is, so an exception matching an earlier type never reaches a
        /// later check; a subclass of a listed type gets that type's message unless it is tested
        /// above it. Types not listed fall through to the generic unknown-error string at the end.
        /// </summary>
        private static string GetExceptionErrorMessage(Context context, Exception ex)
        {
            if (ex is UndertenderingNotAllowedException)
            {
                return context.Resources.GetString(Resource.String.UndertenderingNotAllowed);
            }
            if (ex is OvertenderingNotAllowedException)
            {
                return context.Resources.GetString(Resource.String.OverenderingNotAllowed);
            }
            if (ex is OvertenderingExceedsAllowedLimitException)
            {
                return context.Resources.GetString(Resource.String.OverenderingExceedsMaximumAllowed);
            }

            if (ex is SuspendedTransactionNotFoundException)
            {
                return context.Resources.GetString(Resource.String.ErrorSuspendedTransactionNotFound);
            }

            // UIException carries a UIErrorMsgCode and POSSQLException a SQLStatusCode; each code
            // is mapped by its own helper below.
            if (ex is UIException)
            {
                return GetUIErrorMessage(context, ((UIException)ex).ErrorMsgCode);
            }

            if (ex is POSSQLException)
            {
                return GetSQLStatusCodeMessage(context, ((POSSQLException)ex).StatusCode);
            }

            // For this type, the message comes from its StatusCode; any status not listed below
            // gets the unknown-error string.
            if (ex is LSOmniException)
            {
                StatusCode statusCode = ((LSOmniException)ex).StatusCode;
                if (statusCode == StatusCode.Service_Unreachable)
                {
                    // Before returning the message, this sets the current network manager to
                    // disconnected with the source ServerConnection, so every handled exception
                    // with this status also updates connection state.
                    AppData.NetworkManagerGetCurrent(context).SetConnectionStatus(false, NetworkChangeSource.ServerConnection);
                    return context.Resources.GetString(Resource.String.ErrorServiceUnknownServer);
                }
                if (statusCode == StatusCode.OpeningHoursSet)
                {
                    return context.Resources.GetString(Resource.String.ErrorOpeningHoursSet);
                }
                if (statusCode == StatusCode.CCOrderCreationError)
                {
                    return context.Resources.GetString(Resource.String.ErrorCreateOrderCC);
                }
                if (statusCode == StatusCode.ErrorMessageToUser)
                {
                    return context.Resources.GetString(Resource.String.ErrorMessageToUser);
                }
                if (statusCode == StatusCode.UserNotFound)
                {
                    return context.Resources.GetString(Resource.String.ErrorUserNotFound);
                }
                if (statusCode == StatusCode.CardIsBlocked)
                {
                    return context.Resources.GetString(Resource.String.ErrorCardIsBlocked);
                }
                if (statusCode == StatusCode.OraclePackageError)
                {
                    return context.Resources.GetString(Resource.String.ErrorOraclePackageError);
                }
                if (statusCode == StatusCode.PaymentCreditMemoIsMissingInPaymentMap)
                {
                    return context.Resources.GetString(Resource.String.ErrorPaymentCreditMemoIsMissingInPaymentMap);
                }
                
                return context.Resources.GetString(Resource.String.ErrorUnknown);
            }

            // Codes not matched by a case return an empty string rather than the unknown-error
            // text, so HandleUIException would return and display an empty message for them.
            if (ex is EAException)
            {
                var exception = (EAException)ex;
                switch (exception.ErrorCode)
                {
                    // Some cases share one message: both cancel codes read as a cancelled barcode
                    // reader, and a failed operation reads the same as a failed barcode capture.
                    case EAException.EAErrorCode.BARCODE_CAPTURE_CANCELED:
                    case EAException.EAErrorCode.BARCODE_READER_CANCELED:
                        return context.Resources.GetString(Resource.String.ErrorBarcodeReaderCanceled);
                    case EAException.EAErrorCode.TYPE_NOT_SUPPORTED:
                        return context.Resources.GetString(Resource.String.ErrorTypeNotSupported);
                    case EAException.EAErrorCode.FILE_NOT_SIGNED:
                        return context.Resources.GetString(Resource.String.ErrorFileNotSigned);
                    case EAException.EAErrorCode.FAILED_OPERATION:
                    case EAException.EAErrorCode.FAILED_BARCODE_CAPTURE:
                        return context.Resources.GetString(Resource.String.ErrorBarcodeReaderFailed);
                    case EAException.EAErrorCode.DEVICE_UNAVAILABLE:
                        return context.Resources.GetString(Resource.String.ErrorDeviceUnavailable);
                    case EAException.EAErrorCode.EFT_DEVICE_UNAVAILABLE:
                        return context.Resources.GetString(Resource.String.ErrorEFTDeviceUnavailable);
                    case EAException.EAErrorCode.TIMEOUT:
                        return context.Resources.GetString(Resource.String.ErrorTimeout);
                    case EAException.EAErrorCode.FP_CHECK_AWARE_FORMAT_NOT_SUPPORTED:
                        return context.Resources.GetString(Resource.String.ErrorFpCheckAwareFormatNotSupported);
                    case EAException.EAErrorCode.FP_SIGNATURE_BMP_ONLY:
                        return context.Resources.GetString(Resource.String.ErrorSignatureBmpOnly);
                    case EAException.EAErrorCode.FP_SIGNATURE_BITONAL_ONLY:
                        return context.Resources.GetString(Resource.String.ErrorBitonalOnly);
                    case EAException.EAErrorCode.FP_SIGNATURE_COMPRESSION_NOT_SUPPORTED:
                        return context.Resources.GetString(Resource.String.ErrorCompressionNotSupported);
                    case EAException.EAErrorCode.P_NOT_SIGNED:
                    case EAException.EAErrorCode.P_NO_DATA:
                        return context.Resources.GetString(Resource.String.ErrorUnknown);
                    default:
                        return string.Empty;
                }
            }

            // Same shape as the block above: listed codes map to a resource, several map to the
            // generic unknown text, and any other code yields an empty string.
            if (ex is EFTException)
            {
                var exception = (EFTException)ex;
                switch (exception.ErrorCode)
                {
                    case EFTException.EFTErrorCode.EFT_INVALID_REQUEST_PARAM: 
                        return context.Resources.GetString(Resource.String.ErrorInvalidRequestParameter);
                    case EFTException.EFTErrorCode.EFT_TIMEOUT:
                        return context.Resources.GetString(Resource.String.ErrorReadingOrWritingToDeviceTimedOut);
                    case EFTException.EFTErrorCode.EFT_NO_BARCODE_CAPTURE_AVAILABLE:
                        return context.Resources.GetString(Resource.String.ErrorNoBarcodeCaptureAvailable);
                    case EFTException.EFTErrorCode.EFT_DEVICE_NOT_REACHABLE:
                        // An unreachable device shares the device-unavailable message that the
                        // EAException DEVICE_UNAVAILABLE code also uses.
                        return context.Resources.GetString(Resource.String.ErrorDeviceUnavailable);
                    case EFTException.EFTErrorCode.EFT_INVALID_RESPONSE:
                        return context.Resources.GetString(Resource.String.ErrorProcessingRequest);
                    case EFTException.EFTErrorCode.EFT_FAILED_PAYMENT:
                        return context.Resources.GetString(Resource.String.ErrorFailedPayment);
                    case EFTException.EFTErrorCode.EFT_UNKNOWN:
                    case EFTException.EFTErrorCode.EFT_RIDER_NOT_SIGNED:
                    case EFTException.EFTErrorCode.EFT_VOID_AT_SAME_STAFF_TERMINAL:
                    case EFTException.EFTErrorCode.EFT_VOID_RIDED_SESSION:
                        return context.Resources.GetString(Resource.String.ErrorUnknown);
                    default:
                        return string.Empty;
                }

            }

            return context.Resources.GetString(Resource.String.ErrorUnknown);
        }

        /// <summary>
        /// Maps each UIErrorMsgCode to its resource string; Unknown and any unlisted code both give
        /// the generic unknown text, so a new code needs its own case here to get its own message.
        /// </summary>
        private static string GetUIErrorMessage(Context context, UIErrorMsgCode errorCode)
        {
            string msg = string.Empty;
            switch (errorCode)
            {
                case UIErrorMsgCode.ActionNotFound:
                    msg = context.Resources.GetString(Resource.String.ErrorActionNotFound);
                    break;
                case UIErrorMsgCode.NoAccess:
                    msg = context.Resources.GetString(Resource.String.ErrorNoAccess);
                    break;

                case UIErrorMsgCode.Unknown:
                    msg = context.Resources.GetString(Resource.String.ErrorUnknown);
                    break;
                case UIErrorMsgCode.ItemsInItemListNotFound:
                    msg = context.Resources.GetString(Resource.String.ErrorItemsInItemListNotFound);
                    break;
                case UIErrorMsgCode.ItemIsNotAvailable:
                    msg = context.Resources.GetString(Resource.String.ErrorItemIsNotAvailable);
                    break;

                case UIErrorMsgCode.ItemNotFound:
                    msg = context.Resources.GetString(Resource.String.ErrorItemNotFound);
                    break;

                case UIErrorMsgCode.VariantNotFound:
                    msg = context.Resources.GetString(Resource.String.ErrorVariantNotFound);
                    break;

                case UIErrorMsgCode.CardNumberIsNotCorrect:
                    msg = context.Resources.GetString(Resource.String.ErrorCardNumberIsNotCorrect);
                    break;

                case UIErrorMsgCode.NoPeriodicDiscounts:
                    msg = context.Resources.GetString(Resource.String.ErrorNoPeriodicDiscounts);
                    break;

                case UIErrorMsgCode.NotEnoughPointsOnTheCard:
                    msg = context.Resources.GetString(Resource.String.ErrorNotEnoughPointsOnTheCard);
                    break;

                case UIErrorMsgCode.DeviceStatus:
                    msg = context.Resources.GetString(Resource.String.ErrorDeviceStatus);
                    break;

                case UIErrorMsgCode.SignedInOnTerminalError:
                    msg = context.Resources.GetString(Resource.String.ErrorSignedInOnTerminal);
                    break;

                case UIErrorMsgCode.PasswordIsNotFoundOrValidOrActive:
                    msg = context.Resources.GetString(Resource.String.ErrorPasswordIsNotFoundOrValidOrActive);
                    break;

                case UIErrorMsgCode.WorkInProgress:
                    msg = context.Resources.GetString(Resource.String.ErrorWorkInProgress);
                    break;

                default:
                    msg = context.Resources.GetString(Resource.String.ErrorUnknown);
                    break;
            }
            return msg;
        }

        /// <summary>
        /// Most codes have their own message, but the selecting, missing-id, nothing-to-delete,
        /// not-initialized and unknown-object codes all collapse to the generic unknown text.
        /// ItemNotAvailable reuses the message that the UI mapping uses for ItemIsNotAvailable.
        /// </summary>
        private static string GetSQLStatusCodeMessage(Context context, SQLStatusCode statusCode)
        {
            string msg = string.Empty;
            switch (statusCode)
            {
                case SQLStatusCode.DataNotFound:
                    msg = context.Resources.GetString(Resource.String.ErrorDataNotFound);
                    break;
                case SQLStatusCode.CheckConstraintFailed:
                    msg = context.Resources.GetString(Resource.String.ErrorCheckConstraintFailed);
                    break;
                case SQLStatusCode.UniqueConstraintFailed:
                    msg = context.Resources.GetString(Resource.String.ErrorUniqueConstraintFailed);
                    break;
                case SQLStatusCode.ItemNotAvailable:
                    msg = context.Resources.GetString(Resource.String.ErrorItemIsNotAvailable);
                    break;
                case SQLStatusCode.SqlTransactionError:
                    msg = context.Resources.GetString(Resource.String.ErrorSqlTransactionError);
                    break;
                case SQLStatusCode.ErrorVersionCheckFailed:
                    msg = context.Resources.GetString(Resource.String.ErrorVersionCheckFailed);
                    break;
                case SQLStatusCode.ErrorInsertingRecord:
                    msg = context.Resources.GetString(Resource.String.ErrorInsertingRecord);
                    break;
                case SQLStatusCode.ForeignKeyConstraintFailed:
                    msg = context.Resources.GetString(Resource.String.ErrorForeignKeyConstraintFailed);
                    break;
                case SQLStatusCode.ErrorDeletingRecord:
                    msg = context.Resources.GetString(Resource.String.ErrorDeletingRecord);
                    break;
                case SQLStatusCode.ErrorSelectingFromDB:
                    msg = context.Resources.GetString(Resource.String.ErrorUnknown);
                    break;
                case SQLStatusCode.ErrorIdMissing:
                    msg = context.Resources.GetString(Resource.String.ErrorUnknown);
                    break;
                case SQLStatusCode.ErrorNothingToDelete:
                    msg = context.Resources.GetString(Resource.String.ErrorUnknown);
                    break;
                case SQLStatusCode.NotInitialized:
                    msg = context.Resources.GetString(Resource.String.ErrorUnknown);
                    break;
                // UnknowError is spelled as the enum member stands, and it maps to a separate
                // database-specific message, not to ErrorUnknown.
                case SQLStatusCode.UnknowError:
                    msg = context.Resources.GetString(Resource.String.ErrorIDBSpecificError);
                    break;
                case SQLStatusCode.UnknownObject:
                    msg = context.Resources.GetString(Resource.String.ErrorUnknown);
                    break;
                case SQLStatusCode.MultiRowSplitError:
                    msg = context.Resources.GetString(Resource.String.ErrorMultiRowSplit);
                    break;
                default:
                    msg = context.Resources.GetString(Resource.String.ErrorUnknown);
                    break;
            }
            return msg;
        }

        #endregion
    }
}
