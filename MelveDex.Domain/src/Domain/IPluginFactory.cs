using MelveDex.Domain.ExternalAccessoryManagement;
using System.Collections.Generic;

namespace MelveDex.Domain
{
    /// <summary>
    /// Creates a plugin's EAManagement from its name or its member of T.
    /// </summary>
    public interface IPluginFactory<T>
    {
        List<string> SupportedPlugins { get; }
        T ExternalAccessoryTypes { get; }
        IEAManagement GetEAM(string plugin, string id);
        IEAManagement GetEAM(T externalAccessoryType, string id);
    }
}
