namespace MelveDex.Core.ConverterResources
{
    /// <summary>
    /// 001's logger imports this namespace; nothing of it is called.
    /// </summary>
    internal static class ConverterResources
    {
    }
}
