// Stand-in for Android.Content.ContextWrapper of Mono.Android.
using Android.Runtime;

namespace Android.Content
{
    /// <summary>
    /// Wraps no base context, so every member is Context's own.
    /// </summary>
    public class ContextWrapper : Context
    {
        public ContextWrapper()
        {
        }

        public ContextWrapper(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }
    }
}
