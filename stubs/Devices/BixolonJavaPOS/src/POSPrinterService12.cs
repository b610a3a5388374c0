// Stand-in for Com.Bxl.Services.Posprinter.POSPrinterService12 of the Bixolon SDK: the service of an open
// printer. Not in the SDK: Received, what each printer address received, one entry a call.
namespace Com.Bxl.Services.Posprinter
{
    public class POSPrinterService12 : Java.Lang.Object
    {
        public static Dictionary<string, List<string>> Received { get; } = new Dictionary<string, List<string>>();

        readonly string address;

        internal POSPrinterService12(string address)
        {
            this.address = address;
        }

        public Java.Lang.Object Printer => null;

        public void InputPublicData(byte[] data) => Log($"data {data.Length} bytes");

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
