// Stand-in for Android.Runtime.ResourceIdManager of Mono.Android: resource ids are fixed at build time here.
namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
