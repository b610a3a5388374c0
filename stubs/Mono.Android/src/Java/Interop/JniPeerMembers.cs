// Stand-in for Java.Interop.JniPeerMembers: the Java library behind a binding is a plain stand-in. Calls do
// nothing; a method or field of an object type answers the receiver when it returns the receiver's own class
// (a builder's setters), else a new peer of the bound type that the Java class maps to, else null.
// An object keeps the strings its setters are given (setTitle, setContentText...) and hands them on to the
// object it answers (a builder's build()). A bound view's show() lays it over the top activity with its title
// and text until dismiss() or a touch anywhere takes it off, as 016's guide overlay does (the app dismisses it
// anywhere).
using System.Reflection;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Java.Interop
{
    public class JniPeerMembers
    {
        static readonly ConditionalWeakTable<IJavaPeerable, Dictionary<string, string>> texts = new ConditionalWeakTable<IJavaPeerable, Dictionary<string, string>>();
        static readonly ConditionalWeakTable<IJavaPeerable, Activity> shown = new ConditionalWeakTable<IJavaPeerable, Activity>();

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
            var peer = Peer(id, self);
            if (peer != null && peer != self && self != null && texts.TryGetValue(self, out var given))
            {
                texts.AddOrUpdate(peer, new Dictionary<string, string>(given));
            }
            return peer?.PeerReference ?? default;
        }

        // Keeps the string a setter is given ("setTitle.(Ljava/lang/String;)...").
        internal unsafe void Keep(string id, IJavaPeerable self, JniArgumentValue* parameters)
        {
            if (self != null && id.StartsWith("set") && id.Contains(".(Ljava/lang/String;)") && Java.Lang.Object.GetObject<Java.Lang.String>(parameters[0].Handle, JniHandleOwnership.DoNotTransfer) is Java.Lang.String text)
            {
                texts.GetOrCreateValue(self)[id.Substring(0, id.IndexOf('.'))] = text.ToString();
            }
        }

        internal void Call(string id, IJavaPeerable self)
        {
            if (id == "show.()V" && self is ViewGroup view && AndroidHost.Device.Top is Activity activity && !shown.TryGetValue(self, out _))
            {
                texts.TryGetValue(self, out var given);
                foreach (string name in new[] { "setTitle", "setContentText" })
                {
                    view.AddView(new TextView(activity) { Text = given?.GetValueOrDefault(name) ?? "" });
                }
                view.Touch += (sender, e) => Call("dismiss.()V", view);
                activity.WindowManager.AddView(view, new ViewGroup.LayoutParams(-1, -1));
                shown.Add(self, activity);
            }
            else if (id == "dismiss.()V" && shown.TryGetValue(self, out var over))
            {
                over.WindowManager.RemoveView((View)self);
                shown.Remove(self);
            }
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
            members.Keep(encodedMember, self, parameters);
            members.Call(encodedMember, self);
        }

        public bool InvokeVirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => false;

        public int InvokeVirtualInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => 0;

        public long InvokeVirtualInt64Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => 0;

        public JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
        {
            members.Keep(encodedMember, self, parameters);
            return members.Result(encodedMember, self);
        }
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
