/*
 * Stores the latest PaymentData and RefundData for one id as JSON, serialised with the Nets SDK's
 * Gson, in Xamarin.Essentials SecureStorage, and reads them back. Each key joins the id with a
 * fixed suffix, so handlers with different ids keep separate slots, and each save replaces the
 * earlier value for its key. Saves start a background task and return without waiting, so the
 * write may finish after the method returns. Failures caught here are logged as warnings; the Get
 * methods then return null.
 */
using Android.Content;
using MelveDex.Domain;
using MelveDex.Domain.EFT;
using System;
using System.Threading.Tasks;
using EU.Nets.Lab.Smartpos.Sdk.Gson;
using EU.Nets.Lab.Smartpos.Sdk.Payload;
using Xamarin.Essentials;

namespace MelveDex.Plugin.Nets.SmartPOS
{
    internal class StorageHandler
    {
        private string ID;

        /// <summary>
        /// Example: id "A" gives the key "A-PaymentData".
        /// </summary>
        private string PaymentDataKey => ID + "-PaymentData";
        private string RefundDataKey => ID + "-RefundData";
        private readonly PluginLogger _pluginLogger;

        internal StorageHandler(string id, PluginLogger pluginLogger)
        {
            ID = id;
            _pluginLogger = pluginLogger;
        }

        internal void SavePaymentData(PaymentData paymentData)
        {
            try
            {
                _pluginLogger.Log(LoggingLevel.Trace, "SavePaymentData()");

                if (paymentData != null)
                {
                    var jsonPaymentData = GsonExtensions.NetsSdkGson().ToJson(paymentData);

                    if (!string.IsNullOrEmpty(jsonPaymentData))
                    {
                        // The task is not awaited, so SavePaymentData returns before the value is
                        // stored.
                        Task.Run(async () =>
                        {
                            await SecureStorage.SetAsync(PaymentDataKey, jsonPaymentData);
                        });
                    }
                }
                else
                {
                    _pluginLogger.Log(LoggingLevel.Warning, "Failed to save PaymentData: PaymentData null");
                }
            }
            catch (Exception ex)
            {
                _pluginLogger.Log(LoggingLevel.Warning, "Failed to save PaymentData: " + ex);
            }
        }

        internal PaymentData GetPaymentData()
        {
            try
            {
                _pluginLogger.Log(LoggingLevel.Trace, "GetPaymentData()");

                // Blocks on Result until SecureStorage answers. A missing key gives null and falls
                // through to the null return, and a failed read surfaces as an exception that the
                // catch logs.
                string jsonPaymentData = SecureStorage.GetAsync(PaymentDataKey).Result;

                if (!string.IsNullOrEmpty(jsonPaymentData))
                {
                    // Gson needs the Java class to deserialise into, so the .NET type is mapped
                    // with Class.FromType and the result is cast back.
                    return (PaymentData)GsonExtensions.NetsSdkGson().FromJson(jsonPaymentData,
                        Java.Lang.Class.FromType(typeof(PaymentData)));
                }

                return null;
            }
            catch (Exception ex)
            {
                _pluginLogger.Log(LoggingLevel.Warning, "Failed to get PaymentData: " + ex);
            }

            return null;
        }

        internal void SaveRefundData(RefundData refundData)
        {
            try
            {
                _pluginLogger.Log(LoggingLevel.Trace, "SaveRefundData()");

                if (refundData != null)
                {
                    string jsonRefundData = GsonExtensions.NetsSdkGson().ToJson(refundData);

                    if (!string.IsNullOrEmpty(jsonRefundData))
                    {
                        // As in SavePaymentData, the write is started without waiting for it.
                        Task.Run(async () =>
                        {
                            await SecureStorage.SetAsync(RefundDataKey, jsonRefundData);
                        });
                    }
                }
                else
                {
                    _pluginLogger.Log(LoggingLevel.Warning, "Failed to save RefundData: RefundData null");
                }
            }
            catch (Exception ex)
            {
                _pluginLogger.Log(LoggingLevel.Warning, "Failed to save RefundData: " + ex);
            }
        }

        internal RefundData GetRefundData()
        {
            try
            {
                _pluginLogger.Log(LoggingLevel.Trace, "GetRefundData()");

                // Works the same way as GetPaymentData, but under the refund key.
                string jsonRefundData = SecureStorage.GetAsync(RefundDataKey).Result;

                if (!string.IsNullOrEmpty(jsonRefundData))
                {
                    return (RefundData)GsonExtensions.NetsSdkGson().FromJson(jsonRefundData,
                        Java.Lang.Class.FromType(typeof(RefundData)));
                }

                return null;
            }
            catch (Exception ex)
            {
                _pluginLogger.Log(LoggingLevel.Warning, "Failed to get RefundData: " + ex);
            }

            return null;
        }
    }
}
