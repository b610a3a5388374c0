// Stand-in for Android.Runtime.PreserveAttribute of Mono.Android (a linker hint; nothing to do here).
namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllowMultiple { get; set; }
        public bool Conditional { get; set; }
    }
}
