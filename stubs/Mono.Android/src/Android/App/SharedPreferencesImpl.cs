// Stand-in for Android's shared preferences store (android.app.SharedPreferencesImpl): one XML file per name
// under <data folder>/shared_prefs, written as Android writes it. A value reads under any of the types
// (a preference provisioned as text reads as a number or a flag).
using System.Globalization;
using System.Xml.Linq;
using Android.Content;

namespace Android.App
{
    internal sealed class SharedPreferencesImpl : Java.Lang.Object, ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferencesImpl> opened = new Dictionary<string, SharedPreferencesImpl>();
        readonly string file;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        SharedPreferencesImpl(string file)
        {
            this.file = file;
            if (File.Exists(file))
            {
                foreach (var e in XDocument.Load(file).Root.Elements())
                {
                    string v = (string)e.Attribute("value") ?? e.Value;
                    values[(string)e.Attribute("name")] = e.Name.LocalName switch
                    {
                        "boolean" => bool.Parse(v),
                        "int" => int.Parse(v, CultureInfo.InvariantCulture),
                        "long" => long.Parse(v, CultureInfo.InvariantCulture),
                        "float" => float.Parse(v, CultureInfo.InvariantCulture),
                        _ => v
                    };
                }
            }
        }

        public static ISharedPreferences Open(string name)
        {
            string file = Path.GetFullPath(Path.Combine(AndroidHost.Device.Folder("shared_prefs"), name + ".xml"));
            lock (opened)
            {
                if (!opened.TryGetValue(file, out var prefs))
                {
                    opened[file] = prefs = new SharedPreferencesImpl(file);
                }
                return prefs;
            }
        }

        public IDictionary<string, object> All
        {
            get { lock (values) return new Dictionary<string, object>(values); }
        }

        public bool Contains(string key)
        {
            lock (values) return values.ContainsKey(key);
        }

        public ISharedPreferencesEditor Edit() => new Editor(this);

        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);

        public int GetInt(string key, int defValue) => Get(key, defValue);

        public string GetString(string key, string defValue) => Get(key, defValue);

        T Get<T>(string key, T defValue)
        {
            lock (values)
            {
                if (!values.TryGetValue(key, out var value) || value == null)
                {
                    return defValue;
                }
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
        }

        void Save()
        {
            var map = new XElement("map");
            foreach (var pair in values)
            {
                var e = new XElement(pair.Value switch { bool => "boolean", int => "int", long => "long", float => "float", _ => "string" },
                    new XAttribute("name", pair.Key));
                if (pair.Value is string s)
                {
                    e.Value = s;
                }
                else
                {
                    e.Add(new XAttribute("value", Convert.ToString(pair.Value, CultureInfo.InvariantCulture)));
                }
                map.Add(e);
            }
            new XDocument(map).Save(file);
        }

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferencesImpl prefs;
            readonly List<Action<Dictionary<string, object>>> changes = new List<Action<Dictionary<string, object>>>();

            public Editor(SharedPreferencesImpl prefs)
            {
                this.prefs = prefs;
            }

            /// <summary>
            /// A null string is kept as an entry that reads back as the default, so Contains gives
            /// true for it, whereas Android removes the key when a null is put.
            /// </summary>
            ISharedPreferencesEditor Put(string key, object value)
            {
                changes.Add(v => v[key] = value);
                return this;
            }

            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);

            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);

            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);

            public ISharedPreferencesEditor Remove(string key)
            {
                changes.Add(v => v.Remove(key));
                return this;
            }

            public ISharedPreferencesEditor Clear()
            {
                changes.Insert(0, v => v.Clear());
                return this;
            }

            /// <summary>
            /// Always returns true. A failed write throws out of Save instead, whereas Android's
            /// Commit returns false.
            /// </summary>
            public bool Commit()
            {
                lock (prefs.values)
                {
                    changes.ForEach(c => c(prefs.values));
                    changes.Clear();
                    prefs.Save();
                }
                return true;
            }

            /// <summary>
            /// Writes the file before returning, whereas Android updates memory at once and writes
            /// the file in the background.
            /// </summary>
            public void Apply() => Commit();
        }
    }
}
