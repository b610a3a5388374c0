// Not an Android type: the stand-in's resource table. Ids come from the generated
// _Microsoft.Android.Resource.Designer.Resource of each loaded assembly (id -> type/name), values and files
// from the Resources/ files the resource step embeds in the same assembly.
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace AndroidHost
{
    public static class ResourceTable
    {
        public static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        static readonly Dictionary<int, (string Type, string Name, Assembly Assembly)> ids = new Dictionary<int, (string, string, Assembly)>();
        static readonly Dictionary<string, int> byName = new Dictionary<string, int>();
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static readonly HashSet<Assembly> loaded = new HashSet<Assembly>();
        static int scanned;

        static readonly Dictionary<string, string> types = new Dictionary<string, string>
        {
            ["Animation"] = "anim", ["Array"] = "array", ["Attribute"] = "attr", ["Boolean"] = "bool", ["Color"] = "color",
            ["Dimension"] = "dimen", ["Drawable"] = "drawable", ["Font"] = "font", ["Id"] = "id", ["Integer"] = "integer",
            ["Layout"] = "layout", ["Menu"] = "menu", ["Mipmap"] = "mipmap", ["Raw"] = "raw", ["String"] = "string",
            ["Style"] = "style", ["Xml"] = "xml"
        };

        // Reads the generated ids and values of assemblies loaded since the last call.
        static void Load()
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!loaded.Add(assembly) || assembly.IsDynamic)
                {
                    continue;
                }
                var designer = assembly.GetType("_Microsoft.Android.Resource.Designer.Resource");
                foreach (var nested in designer?.GetNestedTypes() ?? Type.EmptyTypes)
                {
                    foreach (var field in nested.GetFields().Where(f => f.IsLiteral && f.FieldType == typeof(int)))
                    {
                        string type = types.GetValueOrDefault(nested.Name, nested.Name.ToLowerInvariant());
                        int id = (int)field.GetRawConstantValue();
                        ids[id] = (type, field.Name, assembly);
                        byName[type + "/" + field.Name] = id;
                    }
                }
                foreach (var name in assembly.GetManifestResourceNames().Where(n => n.Replace('\\', '/').StartsWith("Resources/values")))
                {
                    using var stream = assembly.GetManifestResourceStream(name);
                    foreach (var e in XDocument.Load(stream).Root.Elements().Where(e => e.Attribute("name") != null))
                    {
                        string type = e.Name.LocalName == "item" ? (string)e.Attribute("type") : e.Name.LocalName;
                        values[type + "/" + (string)e.Attribute("name")] = e.Value;
                    }
                }
            }
        }

        // Reads through the table; an answer not found there is looked for again after loading the
        // assemblies the loaded ones name (a test may use the app's ids before any of its classes).
        static T Locked<T>(Func<T> read)
        {
            lock (ids)
            {
                Load();
                var value = read();
                if ((value == null || value.Equals(0)) && AppDomain.CurrentDomain.GetAssemblies().Length != scanned)
                {
                    scanned = AppDomain.CurrentDomain.GetAssemblies().Length;
                    foreach (var name in AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetReferencedAssemblies()).ToList())
                    {
                        try
                        {
                            Assembly.Load(name);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    Load();
                    value = read();
                }
                return value;
            }
        }

        // The resource's "type/name" (null for an id the app does not hold).
        public static string NameOf(int id) => Locked(() => ids.TryGetValue(id, out var r) ? r.Type + "/" + r.Name : null);

        // The id of "type/name", or of a reference "@type/name", "@+id/name"; 0 when there is none.
        public static int IdOf(string reference)
        {
            if (string.IsNullOrEmpty(reference))
            {
                return 0;
            }
            string key = reference.TrimStart('@', '+');
            return Locked(() => byName.GetValueOrDefault(key));
        }

        // A value from values/ (string, color, dimen, bool...), following "@type/name" references.
        public static string Value(int id)
        {
            string key = NameOf(id) ?? throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + id.ToString("x"));
            string value = Locked(() => values.GetValueOrDefault(key));
            return value != null && value.StartsWith("@") ? Value(IdOf(value)) : value;
        }

        // The text of an attribute value: "@string/x" is looked up, other text is kept.
        public static string Text(string value) => value != null && value.StartsWith("@") ? Value(IdOf(value)) : value;

        public static string String(int id) => Regex.Unescape(Value(id).Replace("\\'", "'"));

        // A dimension in pixels (the device's density is 1: dp, sp and px are the same).
        public static float Dimension(int id) => float.Parse(Regex.Match(Value(id), @"-?[\d.]+").Value, CultureInfo.InvariantCulture);

        public static int Color(int id)
        {
            string hex = Value(id).TrimStart('#');
            hex = hex.Length == 3 ? string.Concat(hex.Select(c => new string(c, 2))) : hex;
            return unchecked((int)uint.Parse(hex.Length == 6 ? "ff" + hex : hex, NumberStyles.HexNumber));
        }

        // The file of a layout, menu or drawable, as an XML element.
        public static XElement Xml(int id)
        {
            string key = NameOf(id) ?? throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + id.ToString("x"));
            var assembly = Locked(() => ids[id].Assembly);
            string file = assembly.GetManifestResourceNames().First(n => n.Replace('\\', '/') == "Resources/" + key + ".xml");
            using var stream = assembly.GetManifestResourceStream(file);
            return XDocument.Load(stream).Root;
        }
    }
}
