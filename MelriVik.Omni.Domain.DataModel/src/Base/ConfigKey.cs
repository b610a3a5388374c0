namespace MelriVik.Omni.Domain.DataModel.Base
{
    /// <summary>
    /// Keys of the system settings.
    /// </summary>
    public enum ConfigKey
    {
        PrintTemplates
    }
}
