// Stand-in for Jpos.POSPrinter of the Bixolon JavaPOS SDK. Open finds the logical name in the saved
// configuration; what is printed goes to the log of the entry's address. In async mode the end of a
// transaction raises an output-complete event.
using System.Text.RegularExpressions;
using Android.Content;
using Android.Graphics;
using Com.Bxl.Config.Editor;
using Com.Bxl.Services.Posprinter;
using Jpos.Events;

namespace Jpos
{
    public class POSPrinter : Java.Lang.Object
    {
        readonly List<IOutputCompleteListener> outputCompleteListeners = new List<IOutputCompleteListener>();
        int characterSet = 437;
        bool asyncMode;

        public POSPrinter(Context context)
        {
        }

        protected Java.Lang.Object Service12 { get; private set; }

        POSPrinterService12 Service => (POSPrinterService12)Service12 ?? throw new JposException("Device is closed");

        public bool Claimed { get; private set; }

        public bool DeviceEnabled { get; set; }

        public int CharacterSet
        {
            get => Service != null ? characterSet : 0;
            set => characterSet = value;
        }

        public bool AsyncMode
        {
            set => asyncMode = value;
        }

        /// <summary>
        /// Fixed at 384 here for every printer, where the SDK reports the connected device's value.
        /// </summary>
        public int RecLineWidth => 384;

        public void Open(string logicalName)
        {
            if (Service12 != null)
            {
                throw new JposException("Device is already open");
            }
            var entry = BXLConfigLoader.Saved?.FirstOrDefault(x => x.LogicalName == logicalName) ?? throw new JposException("No entry for " + logicalName);
            Service12 = new POSPrinterService12(entry.Address);
        }

        public void Close()
        {
            _ = Service;
            Service12 = null;
            Claimed = false;
        }

        /// <summary>
        /// The timeout is ignored: claiming succeeds at once whenever the device is open.
        /// </summary>
        public void Claim(int timeout)
        {
            _ = Service;
            Claimed = true;
        }

        public void Release() => Claimed = false;

        public void PrintNormal(int station, string data)
        {
            CheckEnabled();
            Service.Log(data);
            // The paper shows the text without its escape sequences (ESC|bC, ESC|N...).
            Service.Paper(Regex.Replace(data, @"\x1b\|!?\d*[a-z]*[A-Z]", ""));
        }

        /// <summary>
        /// Width and alignment are ignored; only a size placeholder is printed, not the image.
        /// </summary>
        public virtual void PrintBitmap(int station, Bitmap data, int width, int alignment)
        {
            CheckEnabled();
            Service.Log($"bitmap {data.Width}x{data.Height}");
            Service.Paper($"[image {data.Width}x{data.Height}]\n");
        }

        // Control 11 starts a transaction, 12 ends it.
        public void TransactionPrint(int station, int control)
        {
            CheckEnabled();
            Service.Transaction(control == 11);
            if (control == 12 && asyncMode)
            {
                Task.Delay(20).ContinueWith(_ => outputCompleteListeners.ForEach(x => x.OutputCompleteOccurred(new OutputCompleteEvent())));
            }
        }

        /// <summary>
        /// Dropped in this stub, so no error or status event ever arrives, unlike JavaPOS, which
        /// delivers them to listeners.
        /// </summary>
        public void AddErrorListener(IErrorListener listener)
        {
        }

        public void AddStatusUpdateListener(IStatusUpdateListener listener)
        {
        }

        public void AddOutputCompleteListener(IOutputCompleteListener listener) => outputCompleteListeners.Add(listener);

        public void AddDirectIOListener(IDirectIOListener listener)
        {
        }

        void CheckEnabled()
        {
            if (!Claimed || !DeviceEnabled)
            {
                throw new JposException("Device is not claimed and enabled");
            }
        }
    }
}
