namespace MelveDex.Plugin.Nets.SmartPOS.Callbacks
{
    /// <summary>
    /// EAManagement imports this namespace; nothing of it is called.
    /// </summary>
    internal static class Callbacks
    {
    }
}
