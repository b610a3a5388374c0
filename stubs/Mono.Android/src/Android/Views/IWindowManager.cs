// Stand-in for Android.Views.IWindowManager of Mono.Android.
namespace Android.Views
{
    public interface IWindowManager : Android.Runtime.IJavaObject
    {
        Display DefaultDisplay { get; }
        void AddView(View view, ViewGroup.LayoutParams @params);
        void RemoveView(View view);
        void RemoveViewImmediate(View view);
    }
}
