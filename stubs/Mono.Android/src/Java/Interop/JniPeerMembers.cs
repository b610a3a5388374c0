// Stand-in for Java.Interop.JniPeerMembers: the Java library behind a binding is a plain stand-in. Calls do
// nothing; a method or field of an object type answers the receiver when it returns the receiver's own class
// (a builder's setters), else a new peer of the bound type that the Java class maps to, else null.
using System.Reflection;
using Android.Runtime;

namespace Java.Interop
{
    public class JniPeerMembers
    {
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerTypeName = jniPeerTypeName;
            ManagedPeerType = managedPeerType;
            JniPeerType = new JniType(jniPeerTypeName);
            InstanceMethods = new JniInstanceMethods(this);
            StaticMethods = new JniStaticMethods(this);
            StaticFields = new JniStaticFields(this);
        }

        public string JniPeerTypeName { get; }
        public Type ManagedPeerType { get; }
        public JniType JniPeerType { get; }
        public JniInstanceMethods InstanceMethods { get; }
        public JniStaticMethods StaticMethods { get; }
        public JniStaticFields StaticFields { get; }

        // The object a call with the given member id ("name.(args)Ltype;" or "name.Ltype;") answers.
        internal JniObjectReference Result(string id, IJavaPeerable self)
        {
            return Peer(id, self)?.PeerReference ?? default;
        }

        // A binding that carries a stand-in of its Java class (a type named as the Java class, e.g.
        // com.seltetec.pdflib.PdfCore) has it constructed when a peer gets its Java object, so what the
        // Java constructor checks is checked.
        internal void CreateJavaObject()
        {
            var javaClass = ManagedPeerType.Assembly.GetType(JniPeerTypeName.Replace('/', '.'));
            try
            {
                if (javaClass != null)
                {
                    Activator.CreateInstance(javaClass, true);
                }
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(e.InnerException);
            }
        }

        internal IJavaPeerable Peer(string id, IJavaPeerable self)
        {
            int at = Math.Max(id.LastIndexOf(')'), id.IndexOf('.'));
            string type = id.Substring(at + 1);
            if (!type.StartsWith("L"))
            {
                return null;
            }
            type = type.Substring(1, type.Length - 2);
            if (self != null && type == JniPeerTypeName)
            {
                return self;
            }
            var peer = ManagedPeerType.Assembly.GetTypes().FirstOrDefault(t => !t.IsInterface && !t.IsAbstract && t.GetCustomAttribute<RegisterAttribute>(false)?.Name == type);
            return peer == null ? null : (IJavaPeerable)Activator.CreateInstance(peer, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer }, null);
        }
    }

    public sealed class JniType
    {
        public JniType(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public JniObjectReference PeerReference => default;
    }

    public sealed unsafe class JniInstanceMethods
    {
        readonly JniPeerMembers members;

        internal JniInstanceMethods(JniPeerMembers members)
        {
            this.members = members;
        }

        public JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters) => default;

        public void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters)
        {
        }

        public void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
        {
        }

        public bool InvokeVirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => false;

        public int InvokeVirtualInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => 0;

        public long InvokeVirtualInt64Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => 0;

        public JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => members.Result(encodedMember, self);
    }

    public sealed unsafe class JniStaticMethods
    {
        readonly JniPeerMembers members;

        internal JniStaticMethods(JniPeerMembers members)
        {
            this.members = members;
        }

        public int InvokeInt32Method(string encodedMember, JniArgumentValue* parameters) => 0;

        public JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters) => members.Result(encodedMember, null);
    }

    public sealed class JniStaticFields
    {
        readonly JniPeerMembers members;
        readonly Dictionary<string, IJavaPeerable> values = new Dictionary<string, IJavaPeerable>();

        internal JniStaticFields(JniPeerMembers members)
        {
            this.members = members;
        }

        // A static field keeps one value, so enum constants compare equal.
        public JniObjectReference GetObjectValue(string encodedMember)
        {
            lock (values)
            {
                if (!values.TryGetValue(encodedMember, out var value))
                {
                    values[encodedMember] = value = members.Peer(encodedMember, null);
                }
                return value?.PeerReference ?? default;
            }
        }
    }
}
