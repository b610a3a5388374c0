/*
 * Wraps the PAX DAL communication manager to enable a channel, clear it, and report its state as a
 * NetworkStatus, logging each step through the plugin logger. The channel field is the state these
 * methods share: the single-argument EnableChannel and GetNetworkStatus fill it from the manager,
 * and DisableChannel sets it back to null. The overload that takes a timeout works on the manager
 * directly and leaves that field untouched. Failures are logged and rethrown as EAException with
 * an error code string, and the original exception is kept as the inner one.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Com.Pax.Dal;
using Com.Pax.Dal.Entity;
using Com.Pax.Dal.Exceptions;
using System;
using MelveDex.Domain;
using MelveDex.Domain.ExternalAccessoryManagement;

namespace MelveDex.Plugin.SytaRen.PAX.Droid.Neptune;

class Communication
{
    public enum NetworkStatus
    {
        OPEN,
        CLOSED,
        ERROR
    };

    private IDalCommManager commManager;
    /// <summary>
    /// Cached channel; it is null until fetched, and null again after DisableChannel.
    /// </summary>
    private IChannel channel;
    private readonly PluginLogger _pluginLogger;

    public Communication(IDAL dal, PluginLogger pluginLogger)
    {
        commManager = dal.CommManager;
        _pluginLogger = pluginLogger;
    }

    /// <summary>
    /// To enable the PAX communication channel regardless it is GET or SAM1
    /// </summary>
    /// <param name="channelType">The channel communication type (GET or SAM1)</param>
    /// <param name="timeout">The channel timeout</param>
    public void EnableChannel(EChannelType channelType, int timeout)
    {
        _pluginLogger.Log(LoggingLevel.Trace, "Comm.EnableChannel");
        try
        {
            commManager.EnableChannelExclusive(channelType, timeout);
            // Runs only after the exclusive enable succeeded; a false return is not treated as an
            // error and only skips the log line.
            if (commManager.EnableMultiPath())
            {
                _pluginLogger.Log(LoggingLevel.Info, "Multi path enabled");
            }
        }
        catch (Exception ex)
        {
            _pluginLogger.Log(LoggingLevel.Error, ex.Message);
            // Any failure, including one from EnableMultiPath, surfaces as one EAException
            // carrying the EA_ERROR_EEC code.
            throw new EAException(EAException.EAErrorCode.EA_ERROR_EEC.ToString(), ex);
        }
    }

    /// <summary>
    /// To enable the PAX communication channel regardless it is GET or SAM1
    /// </summary>
    /// <param name="channelType">The channel communication type (GET or SAM1)</param>
    /// <exception cref="EAException"></exception>
    public void EnableChannel(EChannelType channelType)
    {
        try
        {
            channel = commManager.GetChannel(channelType);

            // A null channel from the manager ends the method without enabling anything or
            // throwing.
            if (channel != null)
            {
                if (channel.IsEnabled)
                {
                    _pluginLogger.Log(LoggingLevel.Trace, "Comm Channel enabled");
                }
                else
                {
                    _pluginLogger.Log(LoggingLevel.Trace, "Comm Channel not enabled");
                    channel.Enable();
                }
            }
        }
        catch (ChannelException ce)
        {
            _pluginLogger.Log(LoggingLevel.Error, "Comm Channel exception: " + ce.Message);
            // Both catch blocks throw the same error code and differ only in the logged text.
            throw new EAException(EAException.EAErrorCode.EA_ERROR_ONLY_ONE_RESULT.ToString(), ce);
        }
        catch (Exception e)
        {
            _pluginLogger.Log(LoggingLevel.Error, "Exception: " + e.Message);
            throw new EAException(EAException.EAErrorCode.EA_ERROR_ONLY_ONE_RESULT.ToString(), e);
        }

    }

    public void DisableChannel(EChannelType channelType)
    {

        try
        {
            // Only the cached reference is dropped, and only when it is enabled; the next
            // GetNetworkStatus then asks the manager again.
            if (channel != null)
            {
                if (channel.IsEnabled)
                {
                    channel = null;
                    _pluginLogger.Log(LoggingLevel.Trace, "Comm Channel disabled");
                }
            }
        }
        catch (ChannelException ce)
        {
            _pluginLogger.Log(LoggingLevel.Debug, "Comm Channel exception: " + ce.Message);
            throw new EAException(EAException.EAErrorCode.EA_ERROR_EEC.ToString(), ce);
        }

    }

    public NetworkStatus GetNetworkStatus(EChannelType channelType)
    {
        // Once a channel is cached, later calls report on that channel and do not look up
        // channelType again.
        if (channel == null)
        {
            channel = commManager.GetChannel(channelType);
        }

        if (channel != null)
        {
            if (channel.IsEnabled)
            {
                _pluginLogger.Log(LoggingLevel.Info, "Communication channel open");

                return NetworkStatus.OPEN;
            }
            else
            {
                _pluginLogger.Log(LoggingLevel.Info, "Communication channel closed");

                return NetworkStatus.CLOSED;
            }
        }
        else
        {
            _pluginLogger.Log(LoggingLevel.Info, "Communication channel error");

            return NetworkStatus.ERROR;
        }
    }
}
