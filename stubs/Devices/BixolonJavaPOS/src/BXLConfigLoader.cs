// Stand-in for Com.Bxl.Config.Editor.BXLConfigLoader of the Bixolon SDK. The saved configuration is kept for
// the process; OpenFile fails until one has been saved.
using Android.Content;

namespace Com.Bxl.Config.Editor
{
    public class BXLConfigLoader : Java.Lang.Object
    {
        internal static List<JposEntry> Saved;

        public BXLConfigLoader(Context context)
        {
        }

        public IList<JposEntry> Entries { get; private set; }

        public void OpenFile() => Entries = new List<JposEntry>(Saved ?? throw new Jpos.JposException("No configuration file"));

        public void NewFile() => Entries = new List<JposEntry>();

        public void RemoveEntry(string logicalName) => Entries.Remove(Entries.First(x => x.LogicalName == logicalName));

        public void AddEntry(string logicalName, int deviceCategory, string productName, int deviceBus, string address)
        {
            // Category, product name and bus are dropped here; the Bixolon loader records them in
            // the entry too.
            Entries.Add(new JposEntry { LogicalName = logicalName, Address = address });
        }

        public void SaveFile() => Saved = new List<JposEntry>(Entries);
    }

    public class JposEntry : Java.Lang.Object
    {
        public string LogicalName { get; set; }

        internal string Address { get; set; }
    }
}
