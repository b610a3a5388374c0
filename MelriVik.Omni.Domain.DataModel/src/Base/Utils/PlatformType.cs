namespace MelriVik.Omni.Domain.DataModel.Base.Utils
{
    /// <summary>
    /// App is the platform the app runs on, which is Android.
    /// </summary>
    public enum PlatformType
    {
        iOS = 0,
        Android = 1,
        App = Android
    }
}
