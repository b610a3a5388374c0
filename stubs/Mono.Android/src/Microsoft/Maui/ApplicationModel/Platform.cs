// Stand-in for the Android-only member of Microsoft.Maui.ApplicationModel.Platform (Microsoft.Maui.Essentials).
namespace Microsoft.Maui.ApplicationModel
{
    public static class Platform
    {
        public static Android.Content.Context AppContext => Android.App.Application.Context;
    }
}
