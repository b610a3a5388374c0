/*
 * Wraps the terminal's communication manager for one channel at a time, turning SDK failures into
 * EAException. The instance caches the channel it looks up in the channel field.
 * EnableChannel(EChannelType) sets that field, DisableChannel clears it, and GetNetworkStatus
 * reads it, fetching a channel only when nothing is cached. The timeout overload of EnableChannel
 * works on the manager directly and never touches the cached channel.
 */
using Com.Pax.Dal;
using Com.Pax.Dal.Entity;
using Com.Pax.Dal.Exceptions;
using MelveDex.Domain;
using MelveDex.Domain.ExternalAccessoryManagement;
using System;

namespace MelveDex.Plugin.Pax.Hardware.COM
{
	internal class Communication
	{
		private readonly PluginLogger _pluginLogger;

		public enum NetworkStatus
		{
			OPEN,
			CLOSED,
			ERROR
		}

		private IDalCommManager commManager;
		private IChannel channel;

		public Communication(IDAL dal, PluginLogger pluginLogger)
		{
			commManager = dal.CommManager;
			_pluginLogger = pluginLogger;
		}

		public void EnableChannel(EChannelType channelType, int timeout)
		{
			_pluginLogger.Log(LoggingLevel.Information, "Comm.EnableChannel");
			try
			{
				// The exclusive enable comes first and multi-path is requested afterwards. A true
				// result from EnableMultiPath is only logged as a warning and does not fail the
				// call.
				commManager.EnableChannelExclusive(channelType, timeout);
				if (commManager.EnableMultiPath())
				{
					_pluginLogger.Log(LoggingLevel.Warning, "Multi path enabled");
				}
			}
			catch (Exception ex)
			{
				_pluginLogger.Log(LoggingLevel.Critical, ex.Message);
				// Every failure, whatever its type, surfaces as CommunicationError with the
				// original exception kept as the inner exception.
				throw new EAException(EAException.EAErrorCode.CommunicationError.ToString(), ex);
			}
		}

		public void EnableChannel(EChannelType channelType)
		{
			try
			{
				// The looked-up channel is stored so later status and disable calls reuse it. If
				// the manager returns null, the method ends without enabling anything and without
				// throwing.
				channel = commManager.GetChannel(channelType);
				if (channel != null)
				{
					if (channel.IsEnabled)
					{
						_pluginLogger.Log(LoggingLevel.Information, "Comm Channel enabled");
					}
					else
					{
						_pluginLogger.Log(LoggingLevel.Information, "Comm Channel not enabled");
						// Enable is only called when the channel reports itself disabled, so
						// repeated calls on an already open channel only log.
						channel.Enable();
					}
				}
			}
			catch (ChannelException ex)
			{
				_pluginLogger.Log(LoggingLevel.Critical, "Comm Channel exception: " + ex.Message);
				throw new EAException(EAException.EAErrorCode.ConnectionError.ToString(), ex);
			}
			catch (Exception ex)
			{
				_pluginLogger.Log(LoggingLevel.Critical, "Exception: " + ex.Message);
				throw new EAException(EAException.EAErrorCode.ConnectionError.ToString(), ex);
			}
		}

		public void DisableChannel(EChannelType channelType)
		{
			try
			{
				if (channel != null && channel.IsEnabled)
				{
					// Only the cached reference is dropped; no call is made on the channel itself.
					// If there is no cached channel or it is already disabled, nothing happens.
					channel = null;
					_pluginLogger.Log(LoggingLevel.Information, "Comm Channel disabled");
				}
			}
			catch (ChannelException ex)
			{
				_pluginLogger.Log(LoggingLevel.Debug, "Comm Channel exception: " + ex.Message);
				throw new EAException(EAException.EAErrorCode.CommunicationError.ToString(), ex);
			}
		}

		public NetworkStatus GetNetworkStatus(EChannelType channelType)
		{
			// Once a channel is cached, the channelType argument is ignored and the cached channel
			// is reported. Results: OPEN when enabled, CLOSED when disabled, ERROR when the
			// manager returns no channel.
			if (channel == null)
			{
				channel = commManager.GetChannel(channelType);
			}

			if (channel != null)
			{
				if (channel.IsEnabled)
				{
					_pluginLogger.Log(LoggingLevel.Warning, "Communication channel open");
					return NetworkStatus.OPEN;
				}
				_pluginLogger.Log(LoggingLevel.Warning, "Communication channel closed");
				return NetworkStatus.CLOSED;
			}
			_pluginLogger.Log(LoggingLevel.Warning, "Communication channel error");
			return NetworkStatus.ERROR;
		}
	}
}
