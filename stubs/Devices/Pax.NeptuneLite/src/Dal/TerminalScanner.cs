// Stand-in for the PAX terminal's rear scanner (Com.Pax.Dal.IScanner). Present is the device's side: a
// barcode held in front of the scanner is read by the scan that is running, or by the next one started.
namespace Com.Pax.Dal
{
    public sealed class TerminalScanner : Java.Lang.Object, IScanner
    {
        readonly Queue<string> presented = new Queue<string>();
        IScannerScanListener listener;

        public static TerminalScanner Rear { get; } = new TerminalScanner();

        public void Open()
        {
        }

        public void Start(IScannerScanListener listener)
        {
            this.listener = listener;
            if (presented.Count > 0)
            {
                Read(presented.Dequeue());
            }
        }

        public void Close() => listener = null;

        public void Present(string barcode)
        {
            if (listener == null)
            {
                presented.Enqueue(barcode);
            }
            else
            {
                Read(barcode);
            }
        }

        void Read(string barcode)
        {
            IScannerScanListener current = listener;
            current.onScannerRead(barcode);
            current.OnFinish();
        }
    }
}
