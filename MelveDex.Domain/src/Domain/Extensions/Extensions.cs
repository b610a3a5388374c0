namespace MelveDex.Domain.Extensions
{
    /// <summary>
    /// 001's printer imports this namespace; nothing of it is called.
    /// </summary>
    internal static class Extensions
    {
    }
}
