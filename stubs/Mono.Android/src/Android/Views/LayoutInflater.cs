// Stand-in for Android.Views.LayoutInflater of Mono.Android: builds the view tree of a layout file
// (Resources/layout) with the views' classes (Android.Widget and Android.Views names, full names for the
// others) and their android: attributes.
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Util;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly Dictionary<string, Type> viewTypes = new Dictionary<string, Type>();

        LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            // Android's own list rows (simple_list_item_1...) are one TextView with the id text1.
            var xml = (resource >> 24) == 0x01
                ? new XElement("TextView", new XAttribute(AndroidHost.ResourceTable.AndroidNs + "id", "@android:id/text1"))
                : AndroidHost.ResourceTable.Xml(resource);
            if (xml.Name.LocalName == "merge")
            {
                foreach (var child in xml.Elements())
                {
                    root.AddView(Create(child));
                }
                return root;
            }
            var view = Create(xml);
            // Unlike Android, a root that is given but not attached lends the view no layout
            // params.
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        View Create(XElement element)
        {
            var android = AndroidHost.ResourceTable.AndroidNs;
            if (element.Name.LocalName == "include")
            {
                var included = Inflate(AndroidHost.ResourceTable.IdOf((string)element.Attribute("layout")), null, false);
                // Only the include's android:id is carried over; Android also applies its layout_
                // attributes.
                included.Id = element.Attribute(android + "id") != null ? AndroidHost.ResourceTable.IdOf((string)element.Attribute(android + "id")) : included.Id;
                return included;
            }
            var type = ViewType(element.Name.LocalName);
            var attrs = new AttributeSet();
            // Android needs the (Context, IAttributeSet) constructor; here a (Context) one also
            // serves, and the attribute set is empty, so only android: attributes, applied below,
            // reach the view.
            var ctor = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            var view = (View)(ctor != null ? ctor.Invoke(new object[] { Context, attrs }) : Activator.CreateInstance(type, Context));
            foreach (var a in element.Attributes().Where(a => a.Name.Namespace == android))
            {
                view.ApplyAttribute(a.Name.LocalName, a.Value);
            }
            foreach (var child in element.Elements())
            {
                ((ViewGroup)view).AddView(Create(child));
            }
            return view;
        }

        static Type ViewType(string name)
        {
            lock (viewTypes)
            {
                string[] keys = name.Contains('.') ? new[] { name, name.StartsWith("com.") ? name.Substring(4) : name } : new[] { "android.widget." + name, "android.views." + name };
                for (int pass = 0; pass < 2; pass++)
                {
                    foreach (var key in keys)
                    {
                        if (viewTypes.TryGetValue(key.ToLowerInvariant(), out var type))
                        {
                            return type;
                        }
                    }
                    foreach (var t in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(Types).Where(t => typeof(View).IsAssignableFrom(t)))
                    {
                        viewTypes[t.FullName.ToLowerInvariant()] = t;
                    }
                }
                // Android throws InflateException here instead.
                throw new InvalidOperationException("Binary XML file: Error inflating class " + name);
            }
        }

        static IEnumerable<Type> Types(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        sealed class AttributeSet : Java.Lang.Object, IAttributeSet
        {
        }
    }
}
