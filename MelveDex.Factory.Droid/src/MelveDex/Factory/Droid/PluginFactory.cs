/*
 * Maps an accessory type, given as an enum value or as its name, to a new external accessory
 * management object for a given id. SupportedPlugins lists the enum's names. The string overload
 * of GetEAM parses a name into the enum and passes it on to the enum overload, which picks the
 * implementation. Lookup failures are raised as EAException with Plugin_GeneralError.
 * GetPluginFactory hands out one shared factory, but the factory keeps no state that these calls
 * rely on.
 */
using Android.App;
using MelveDex.Domain;
using MelveDex.Domain.ExternalAccessoryManagement;
using MelveDex.Plugin.Mock;
using MelveDex.Plugin.Verifone.Point.Standard;
using System;
using System.Collections.Generic;

namespace MelveDex.Factory.Droid
{
	/// <summary>
	/// The numbers are explicit and have gaps. Each alias at the end shares its value with an
	/// earlier member, so both names parse to the same member; for example, "Bambora" parses to
	/// PayEx (4).
	/// </summary>
	public enum ExternalAccessoryType
	{
		None = -1,
		Mock = 0,
		Verifone_Point = 1,
		AdyenCloud = 3,
		PayEx = 4,
		AdyenLocal = 11,
		PlanetPayment = 31,
		SytaRen_PAX = 51,
		Dalmero = 53,
		NetsSmartPOS = 104,
		Softpay = 105,
		VerifoneGlobalDroid = 106,
		MultiPayDroid = 107,
		PAXHardware = 200,
		// The app's settings screen names these plugins so.
		Unintegrated = None,
		Demo = Mock,
		VerifonePoint = Verifone_Point,
		Bambora = PayEx,
		Nets = NetsSmartPOS
	}

	public class PluginFactory : IPluginFactory<ExternalAccessoryType>
	{
		private static PluginFactory pluginFactory;
		/// <summary>
		/// Creates the instance on the first call and returns that same instance after that. The
		/// constructor is not hidden, so code can still create other instances with new.
		/// </summary>
		public static PluginFactory GetPluginFactory()
		{
			if (pluginFactory == null)
			{
				pluginFactory = new PluginFactory();
			}

			return pluginFactory;
		}

		public List<string> SupportedPlugins
		{
			get
			{
				try
				{
					List<string> eaEnumStrings = new List<string>();
					// Every value is listed once, including None and MultiPayDroid, even though GetEAM
					// cannot create them. Values come out in ascending unsigned order, so None (-1)
					// comes last, under one of its names.
					foreach (ExternalAccessoryType et in Enum.GetValues(typeof(ExternalAccessoryType)))
					{
						if (eaEnumStrings.Contains(et.ToString()))
							continue;
						eaEnumStrings.Add(et.ToString());
					}

					return eaEnumStrings;
				}
				catch (Exception ex)
				{
					// Any failure while listing is raised again as EAException, with the original
					// exception kept as the inner one.
					throw new EAException(EAException.EAErrorCode.Plugin_GeneralError, "Unable to parse ExternalAccessoryType to string", ex);
				}
			}
		}

		public ExternalAccessoryType ExternalAccessoryTypes { get; }

		public IEAManagement GetEAM(string plugin, string id)
		{
			ExternalAccessoryType externalAccessoryType;

			try
			{
				// Parse throws on an unknown or null name. Numeric strings also parse, so "3" gives
				// AdyenCloud.
				externalAccessoryType = (ExternalAccessoryType)Enum.Parse(typeof(ExternalAccessoryType), plugin);
			}
			catch (Exception ex)
			{
				throw new EAException(EAException.EAErrorCode.Plugin_GeneralError, "Unable to parse plugin to the enum ExternalAccessoryType", ex);
			}

			// Only the enum overload decides which names produce an object. For example,
			// "Unintegrated" parses to None and then fails there with "Unknown EA type".
			return GetEAM(externalAccessoryType, id);
		}

		/// <summary>
		/// Each call builds a new management object for the id; none is cached. A numeric string
		/// that parses to a value with no member, such as "2", also ends in the default branch.
		/// </summary>
		public IEAManagement GetEAM(ExternalAccessoryType externalAccessoryType, string id)
		{
			switch (externalAccessoryType)
			{
				case ExternalAccessoryType.Mock:
					return new MelveDex.Plugin.Mock.EAManagement(id);

				case ExternalAccessoryType.Verifone_Point:
					return new MelveDex.Plugin.Verifone.Point.Standard.EAManagement(id);

				case ExternalAccessoryType.PayEx:
					return new MelveDex.Plugin.PayEx.iSMP.Droid.EAManagement(id);

                case ExternalAccessoryType.Dalmero:
                    return new MelveDex.Plugin.Dalmero.iSMP.Droid.EAManagement(id);

				case ExternalAccessoryType.SytaRen_PAX:
					return new MelveDex.Plugin.SytaRen.PAX.Droid.EAManagement(id);

				case ExternalAccessoryType.AdyenLocal:
					return new MelveDex.Plugin.AdyenCom.Local.EAManagement(id);

				case ExternalAccessoryType.PlanetPayment:
					return new MelveDex.Plugin.PlanetPayment.Standard.EAManagement(id);

				case ExternalAccessoryType.AdyenCloud:
					return new MelveDex.Plugin.AdyenCom.Cloud.EAManagement(id);

				case ExternalAccessoryType.NetsSmartPOS:
					return new MelveDex.Plugin.Nets.SmartPOS.EAManagement(id);

				case ExternalAccessoryType.PAXHardware:
					return new MelveDex.Plugin.Pax.Hardware.EAManagement(id);

				case ExternalAccessoryType.VerifoneGlobalDroid:
					return new MelveDex.Plugin.Verifone.Global.Droid.EAManagement(id);

				case ExternalAccessoryType.Softpay:
					return new MelveDex.Plugin.Softpay.Droid.EAManagement(id);

				default:
					throw new EAException(EAException.EAErrorCode.Plugin_GeneralError, "Unknown EA type");
			}
		}
	}
}
