// Stand-in for Android.OS.Build of Mono.Android: the device runs Android 10 (API 29), as the .NET host answers
// OperatingSystem.IsAndroidVersionAtLeast with false.
namespace Android.OS
{
    public sealed class Build
    {
        public sealed class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Q;
        }
    }
}
