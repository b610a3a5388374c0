// Stand-in for Com.Bxl.Services.Posprinter.POSPrinterService12 of the Bixolon SDK: the service of an open
// printer. Not in the SDK: Received, what each printer address received, one entry a call. The device shows what
// the printer prints (raster data as [image WxH]): a transaction's when it ends, else each print at once.
using System.Text;

namespace Com.Bxl.Services.Posprinter
{
    public class POSPrinterService12 : Java.Lang.Object
    {
        public static Dictionary<string, List<string>> Received { get; } = new Dictionary<string, List<string>>();

        readonly string address;
        StringBuilder transaction;

        internal POSPrinterService12(string address)
        {
            this.address = address;
        }

        public Java.Lang.Object Printer => null;

        public void InputPublicData(byte[] data)
        {
            Log($"data {data.Length} bytes");
            // A GS v 0 raster gives its bytes a row, then its rows.
            Paper(data.Length > 7 && data[0] == 0x1D && data[1] == 0x76 ? $"[image {(data[4] | data[5] << 8) * 8}x{data[6] | data[7] << 8}]\n" : $"[data {data.Length} bytes]\n");
        }

        internal void Transaction(bool begin)
        {
            if (!begin && transaction != null)
            {
                AndroidHost.Device.Printed("Bixolon " + address, transaction.ToString());
            }
            transaction = begin ? new StringBuilder() : null;
        }

        internal void Paper(string text)
        {
            if (transaction != null)
            {
                transaction.Append(text);
            }
            else
            {
                AndroidHost.Device.Printed("Bixolon " + address, text);
            }
        }

        internal void Log(string entry)
        {
            lock (Received)
            {
                if (!Received.TryGetValue(address, out var log))
                {
                    Received[address] = log = new List<string>();
                }
                log.Add(entry);
            }
        }
    }
}
