// Stand-in for Java.Interop.JniArgumentValue: one argument of a Java call (the stand-in reads string arguments).
namespace Java.Interop
{
    public struct JniArgumentValue
    {
        readonly long value;

        public JniArgumentValue(IntPtr value) => this.value = value;
        public JniArgumentValue(bool value) => this.value = value ? 1 : 0;
        public JniArgumentValue(int value) => this.value = value;
        public JniArgumentValue(long value) => this.value = value;
        public JniArgumentValue(float value) => this.value = BitConverter.SingleToInt32Bits(value);
        public JniArgumentValue(double value) => this.value = BitConverter.DoubleToInt64Bits(value);
        public JniArgumentValue(JniObjectReference value) => this.value = value.Handle;

        internal IntPtr Handle => (IntPtr)value;
    }
}
