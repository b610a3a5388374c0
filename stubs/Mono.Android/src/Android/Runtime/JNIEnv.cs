// Stand-in for Android.Runtime.JNIEnv of Mono.Android. There is no Java VM: handles are the stand-in's peer
// numbers (see Java.Lang.Object), calls into Java do nothing and answer null, zero or empty.
namespace Android.Runtime
{
    /// <summary>
    /// Unlike JNI, IsInstanceOf answers true for any class, GetMethodID gives 1,
    /// GetClassNameFromInstance always names java/lang/Object, NewGlobalRef hands back the same
    /// handle, and GetArray yields an empty array of the element type for any nonzero handle.
    /// </summary>
    public static unsafe class JNIEnv
    {
        public static IntPtr ToLocalJniHandle(IJavaObject value) => value?.Handle ?? IntPtr.Zero;

        // A local reference keeps its object until it is deleted, as in JNI.
        static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, Java.Lang.Object> locals = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, Java.Lang.Object>();

        public static IntPtr NewString(string text)
        {
            if (text == null)
            {
                return IntPtr.Zero;
            }
            var value = new Java.Lang.String(text);
            locals[value.Handle] = value;
            return value.Handle;
        }

        public static string GetString(IntPtr value, JniHandleOwnership transfer) => Java.Lang.Object.GetObject<Java.Lang.String>(value, transfer)?.ToString();

        public static IntPtr NewArray<T>(T[] array) => IntPtr.Zero;

        public static Array GetArray(IntPtr array, JniHandleOwnership transfer, Type elementType) => array == IntPtr.Zero ? null : Array.CreateInstance(elementType, 0);

        public static void CopyArray(IntPtr src, Array dest)
        {
        }

        public static void CopyArray(Array src, IntPtr dest)
        {
        }

        public static void DeleteLocalRef(IntPtr jobject) => locals.TryRemove(jobject, out _);

        public static IntPtr NewGlobalRef(IntPtr jobject) => jobject;

        public static void DeleteGlobalRef(IntPtr jobject)
        {
        }

        public static IntPtr GetObjectClass(IntPtr jobject) => IntPtr.Zero;

        public static string GetClassNameFromInstance(IntPtr jobject) => "java/lang/Object";

        public static bool IsInstanceOf(IntPtr jobject, IntPtr jclass) => true;

        public static IntPtr GetMethodID(IntPtr jclass, string name, string signature) => (IntPtr)1;

        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod) => IntPtr.Zero;

        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms)
        {
        }

        public static IntPtr StartCreateInstance(string jniClassName, string signature, params JValue[] constructorParameters) => IntPtr.Zero;

        public static void FinishCreateInstance(IntPtr instance, string signature, params JValue[] constructorParameters)
        {
        }
    }
}
