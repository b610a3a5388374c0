// Stand-in for Zebra.Sdk.Comm.ConnectionA of the Zebra Link-OS SDK: the printer at the address answers the
// language and ~HI queries as a ZPL printer of 8 dots/mm, and what is written to it goes to its log. What it
// printed while open (the ^FD field texts, images as [image WxH]) shows on the device when it is closed.
using System.Text;
using System.Text.RegularExpressions;

namespace Zebra.Sdk.Comm
{
    public abstract class ConnectionA : Java.Lang.Object, Connection
    {
        // Not in the SDK: what each printer address received, one entry a write.
        public static Dictionary<string, List<string>> Received { get; } = new Dictionary<string, List<string>>();

        readonly string address;
        readonly List<string> paper = new List<string>();

        protected ConnectionA(string address)
        {
            this.address = address;
        }

        public bool Connected { get; private set; }

        // As in the SDK, opening an open connection is ignored.
        public void Open() => Connected = true;

        public void Close()
        {
            Connected = false;
            AndroidHost.Device.Printed("Zebra " + address, string.Join("\n", paper));
            paper.Clear();
        }

        // A label's fields, each once (a bold field is printed twice, offset by a dot).
        public void Write(byte[] data)
        {
            string zpl = Encoding.UTF8.GetString(data);
            Log(zpl);
            paper.AddRange(Regex.Matches(zpl, @"\^FD(.*?)\^FS", RegexOptions.Singleline).Select(m => m.Groups[1].Value).Distinct());
        }

        public byte[] SendAndWaitForResponse(byte[] dataToSend, int initialResponseTimeout, int maxTimeoutForRead)
        {
            string query = Encoding.UTF8.GetString(dataToSend);
            CheckOpen();
            return Encoding.UTF8.GetBytes(query.Contains("device.languages") ? "\"zpl\"" : query == "~HI" ? "ZD420-203dpi,V84.20.18Z,8,8176KB" : "");
        }

        internal void Log(string entry, string printed)
        {
            Log(entry);
            paper.Add(printed);
        }

        internal void Log(string entry)
        {
            CheckOpen();
            lock (Received)
            {
                if (!Received.TryGetValue(address, out var log))
                {
                    Received[address] = log = new List<string>();
                }
                log.Add(entry);
            }
        }

        void CheckOpen()
        {
            if (!Connected)
            {
                throw new ConnectionException("Connection is not open");
            }
        }
    }
}
