// Stand-in for Zebra.Sdk.Comm.ConnectionA of the Zebra Link-OS SDK: the printer at the address answers the
// language and ~HI queries as a ZPL printer of 8 dots/mm, and what is written to it goes to its log.
using System.Text;

namespace Zebra.Sdk.Comm
{
    public abstract class ConnectionA : Java.Lang.Object, Connection
    {
        // Not in the SDK: what each printer address received, one entry a write.
        public static Dictionary<string, List<string>> Received { get; } = new Dictionary<string, List<string>>();

        readonly string address;

        protected ConnectionA(string address)
        {
            this.address = address;
        }

        public bool Connected { get; private set; }

        // As in the SDK, opening an open connection is ignored.
        public void Open() => Connected = true;

        public void Close() => Connected = false;

        public void Write(byte[] data) => Log(Encoding.UTF8.GetString(data));

        public byte[] SendAndWaitForResponse(byte[] dataToSend, int initialResponseTimeout, int maxTimeoutForRead)
        {
            string query = Encoding.UTF8.GetString(dataToSend);
            CheckOpen();
            return Encoding.UTF8.GetBytes(query.Contains("device.languages") ? "\"zpl\"" : query == "~HI" ? "ZD420-203dpi,V84.20.18Z,8,8176KB" : "");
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
