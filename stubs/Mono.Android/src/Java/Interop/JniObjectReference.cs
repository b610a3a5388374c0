// Stand-in for Java.Interop.JniObjectReference: a handle of the stand-in's peer table.
namespace Java.Interop
{
    public struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }
    }
}
