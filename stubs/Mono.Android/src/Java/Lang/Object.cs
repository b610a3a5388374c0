// Stand-in for Java.Lang.Object of Mono.Android: the base of every Java peer. There is no Java VM: a handle is
// a number in the stand-in's peer table, so GetObject finds the managed object a handle was given to. The
// primitive wrappers (Tag values) keep the .NET value they were made from.
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    public class Object : IJavaObject, IJavaPeerable, IDisposable
    {
        static readonly Dictionary<IntPtr, WeakReference<Object>> peers = new Dictionary<IntPtr, WeakReference<Object>>();
        static long lastHandle;
        static readonly JniPeerMembers members = new XAPeerMembers("java/lang/Object", typeof(Object));
        IntPtr handle;
        internal object Value;

        public Object()
        {
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            if (handle != IntPtr.Zero)
            {
                SetHandle(handle, transfer);
            }
        }

        public IntPtr Handle
        {
            get
            {
                if (handle == IntPtr.Zero)
                {
                    JniPeerMembers.CreateJavaObject();
                    SetHandle((IntPtr)Interlocked.Increment(ref lastHandle), JniHandleOwnership.DoNotTransfer);
                }
                return handle;
            }
        }

        public JniObjectReference PeerReference => new JniObjectReference(Handle);

        public virtual JniPeerMembers JniPeerMembers => members;

        protected virtual IntPtr ThresholdClass => IntPtr.Zero;

        protected virtual Type ThresholdType => GetType();

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            if (value == IntPtr.Zero)
            {
                value = (IntPtr)Interlocked.Increment(ref lastHandle);
            }
            handle = value;
            lock (peers)
            {
                peers[value] = new WeakReference<Object>(this);
            }
        }

        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            lock (peers)
            {
                // An unknown or collected handle gives null; Mono.Android would create a new peer
                // for it.
                return handle != IntPtr.Zero && peers.TryGetValue(handle, out var peer) && peer.TryGetTarget(out var target) ? target as T : null;
            }
        }

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            return GetObject<T>(handle, transfer);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Does nothing, unlike Mono.Android, which releases the Java reference.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        public override string ToString()
        {
            return Value?.ToString() ?? base.ToString();
        }

        /// <summary>
        /// Mono.Android makes Java.Lang.Integer and similar wrappers; here each is a plain Object
        /// holding the value.
        /// </summary>
        public static implicit operator Object(int value) => new Object { Value = value };
        public static implicit operator Object(long value) => new Object { Value = value };
        public static implicit operator Object(bool value) => new Object { Value = value };
        public static implicit operator Object(double value) => new Object { Value = value };
        public static implicit operator Object(string value) => value == null ? null : new String(value);

        public static explicit operator int(Object value) => Convert.ToInt32(value.Value);
        public static explicit operator long(Object value) => Convert.ToInt64(value.Value);
        public static explicit operator bool(Object value) => Convert.ToBoolean(value.Value);
        public static explicit operator string(Object value) => value?.ToString();
    }
}
