// Stand-in for Android.Content.ReceiverFlags of Mono.Android.
namespace Android.Content
{
    [Flags]
    public enum ReceiverFlags
    {
        Exported = 2,
        NotExported = 4
    }
}
