// Stand-in for Android.Runtime.JavaList<T> of Mono.Android: a java.util.List handed over as a .NET list.
namespace Android.Runtime
{
    public class JavaList<T> : Java.Lang.Object
    {
        readonly IList<T> items;

        JavaList(IList<T> items)
        {
            this.items = items;
        }

        public static IntPtr ToLocalJniHandle(IList<T> items) => items == null ? IntPtr.Zero : new JavaList<T>(items).Handle;

        public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) => Java.Lang.Object.GetObject<JavaList<T>>(handle, transfer)?.items;
    }
}
