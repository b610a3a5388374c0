/*
 * Wires the cloud DAL into the shared switch management, registers the cloud setting definitions
 * and hands out EFT objects. The public constructor keys the settings store by the given id, so
 * each id keeps its own settings.
 */
using MelveDex.Core;
using MelveDex.Domain;
using MelveDex.Domain.EFT;
using MelveDex.Domain.ExternalAccessoryManagement;
using MelveDex.Plugin.AdyenCom.Switch;

namespace MelveDex.Plugin.AdyenCom.Cloud
{
    public class EAManagement : EAManagementSwitch, IEAManagement
    {
        internal EAManagement(ISettingsService settingsService, PluginLogger pluginLogger) : base(new DAL(pluginLogger), settingsService, pluginLogger)
        {
            // Runs after the base constructor, so setting definitions are added only once the base
            // is set up.
            Settings.CreateSettings(settingsService);
        }

        public EAManagement(string id) : this(new SettingsService("MelveDex.Plugin.AdyenCloud-" + id), new PluginLogger())
        {

        }

        public override IEFT GetEFT()
        {
            Log(LoggingLevel.Debug, "GetEFT()");
            return new EFT(this);
        }
    }
}
