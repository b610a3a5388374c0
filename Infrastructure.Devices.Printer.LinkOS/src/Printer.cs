/*
 * Drives a Zebra printer over Bluetooth or TCP by sending ZPL text through the Zebra SDK. Connect
 * stores the address and opens the link, and the first open switches the printer to ZPL, checks
 * that it is ready and reads the print width in dots. Each print method then calls
 * CheckDeviceConnection, reopens the link if it was closed, builds a ZPL format string and writes
 * it as UTF-8. Connection, device and printerPrintWidth are shared state set during the first open
 * and reused by later calls. Text, barcode and bitmap layout all depend on printerPrintWidth, so a
 * wrong width shifts or shrinks the output.
 */
using System.Text;
using Android.Bluetooth;
using Android.Graphics;
using Infrastructure.Devices.Printer.Base;
using Infrastructure.Devices.Printer.Base.Platforms.Android;
using MelriVik.Omni.Domain.DataModel.Base.Printer;
using Microsoft.Maui.ApplicationModel;
using Zebra.Sdk.Comm;
using Zebra.Sdk.Graphics;
using Zebra.Sdk.Printer;

namespace Infrastructure.Devices.Printer.LinkOS
{
    public class Printer : PrinterBase
    {
        /// <summary>
        /// Paired Bluetooth device found by ConnectToBluetooth; it stays null for TCP printers.
        /// </summary>
        private BluetoothDevice device;
        /// <summary>
        /// Bluetooth address, or host for TCP, kept from Connect so the connection can be reopened
        /// later.
        /// </summary>
        private string connectionString;
        protected const string Start = "^XA" + "^POI"; // ^POI is important to rotate label by 180 degree
        protected const string End = "^XZ";
        protected const string FieldSeperator = "^FS";
        protected const string FieldData = "^FD";
        /// <summary>
        /// Paper width in millimetres; CheckPrinterResolution multiplies it by the dots-per-unit
        /// value the printer reports.
        /// </summary>
        protected readonly int paperSizeInMillimeters;
        /// <summary>
        /// Returns false instead of throwing when opening fails, for example on a missing adapter,
        /// an unready printer or a non-ZPL printer.
        /// </summary>
        public override Task<bool> Connect(string connectionString, string deviceUuid = "")
        {
            this.connectionString = connectionString;
            try
            {
                OpenPrinterConnection();
            }
            catch (Exception ex)
            {
                return Task.FromResult(false);
            }
            return Task.FromResult(true);
        }
        /// <summary>
        /// Closes the link only if it is open and always reports true.
        /// </summary>
        public override Task<bool> Disconnect()
        {
            ClosePrinterConnection();
            return Task.FromResult(true);
        }
        /// <summary>
        /// Creates the device and connection objects once and reuses them later. The language,
        /// status and width checks run only when the connection is not already open, so reopening a
        /// closed link repeats them. Any failure is rethrown to the caller.
        /// </summary>
        private void OpenPrinterConnection()
        {
            try
            {
                if (ConnectionType == PrinterConnectionTypes.Bluetooth)
                {
                    if (device == null)
                        ConnectToBluetooth(connectionString);
                    
                    if (Connection == null)
                        Connection = new BluetoothConnection(device.Address);
                
                    if (!Connection.Connected)
                    {
                        Connection.Open();
                        CheckPrinterLanguage(Connection);
                        PreCheckPrinterStatus(Connection);
                        CheckPrinterResolution();
                    }
                }
                else if(ConnectionType == PrinterConnectionTypes.TCP)
                {
                    if (Connection == null)
                        Connection = new TcpConnection(connectionString, TcpConnection.DEFAULT_ZPL_TCP_PORT);
                    
                    if (!Connection.Connected)
                    {
                        Connection.Open();
                        CheckPrinterLanguage(Connection);
                        PreCheckPrinterStatus(Connection);
                        CheckPrinterResolution();
                    }
                }
            }
            catch (Exception e1)
            {
                throw;
            }
        }
        private void ClosePrinterConnection()
        {
            if (Connection != null && Connection.Connected)
            {
                Connection.Close();
            }
        }
        /// <summary>
        /// For TCP, device is always null, so every call goes through OpenPrinterConnection. That
        /// is harmless because it reuses the existing connection and only opens it when it is
        /// closed.
        /// </summary>
        private Task CheckDeviceConnection()
        {
            if (device == null || Connection == null)
                OpenPrinterConnection();

            return Task.CompletedTask;
        }

        /// <summary>
        /// Looks up only already-bonded devices and does no discovery. Throws when Bluetooth is
        /// absent or disabled, or when no bonded device matches.
        /// </summary>
        private void ConnectToBluetooth(string bluetoothAddress)
        {
            var bluetoothManager = Platform.AppContext.GetSystemService(Android.Content.Context.BluetoothService) as BluetoothManager;
            var bluetoothAdapter = bluetoothManager.Adapter;

            if (bluetoothAdapter == null)
            {
                throw new Exception("No Bluetooth adapter found.");
            }

            if (!bluetoothAdapter.IsEnabled)
            {
                throw new Exception("Bluetooth adapter is not enabled.");
            }

            if(string.IsNullOrEmpty(bluetoothAddress))
            {
                // With no address given, takes the first bonded device whose name contains the
                // fixed text.
                this.device = bluetoothAdapter.BondedDevices.FirstOrDefault(x => x.Name.Contains("XXRAJ"));
                if (this.device == null)
                {
                    throw new Base.Utils.BluetoothException("Named device not found.");
                }
            }
            else
            {
                // Otherwise the match is an exact comparison against the device's hardware
                // address.
                this.device = bluetoothAdapter.BondedDevices.FirstOrDefault(x => x.Address == bluetoothAddress);
                if (this.device == null)
                {
                    throw new Base.Utils.BluetoothException("Bluetooth name not found. Starts with: " + bluetoothAddress);
                }
            }
        }
        /// <summary>
        /// Reports success without printing anything when the Base64 text cannot be turned into a
        /// bitmap.
        /// </summary>
        public override async Task<bool> PrintBitmap(string base64Image)
        {
            Bitmap? image = PrinterUtils.ConvertBase64ToBitmap(base64Image);
            if (image == null)
                return true;

            return await PrintBitmap(image);
        }

        /// <summary>
        /// Uses Connection directly, so Connect must have succeeded first. Images wider than the
        /// print area are scaled down with the aspect ratio kept: an 800×400 image on a 576-dot
        /// printer becomes 576×288.
        /// </summary>
        private Task<bool> PrintBitmap(Bitmap bitmap)
        {
            if (bitmap.Width > printerPrintWidth)
            {
                bitmap = Android.Graphics.Bitmap.CreateScaledBitmap(bitmap, printerPrintWidth, bitmap.Height * printerPrintWidth / bitmap.Width, false);
            }

            CheckPrinterLanguage(Connection);
            PreCheckPrinterStatus(Connection);
            // Sends a format first that sets the label length to the image height, so the image
            // that follows gets a label of matching length.
            Connection.Write(GetBytes(Start + $"^LL{bitmap.Height}^FO0,0" + End));
            ZebraPrinter printer = ZebraPrinterFactory.GetInstance(Connection);
            // Centres the image horizontally: a 400-dot-wide image on a 576-dot printer starts at
            // x = (576 − 400) / 2 = 88.
            printer.PrintImage(ZebraImageFactory.GetImage(bitmap), (printerPrintWidth-bitmap.Width)/2, 0, bitmap.Width, bitmap.Height, false);

            return Task.FromResult(true);
        }

        /// <summary>
        /// Any connection type other than Bluetooth is reported as the TCP printer type.
        /// </summary>
        public override PrinterTypes PrinterType
        {
            get
            {
                if (this.ConnectionType == PrinterConnectionTypes.Bluetooth)
                    return PrinterTypes.ZebraBluetooth;
                else
                    return PrinterTypes.ZebraTcp;
            }
        }
        /// <summary>
        /// Shared Zebra SDK connection, created on the first open and reused until the object is
        /// discarded.
        /// </summary>
        protected Connection? Connection { get; set; }
        public override bool UsesPrinterWidth => true;

        public override PrinterConnectionTypes ConnectionType { get; }

        /// <summary>
        /// The connection type is fixed for the object's lifetime; the paper size later feeds the
        /// width calculation.
        /// </summary>
        public Printer(PrinterConnectionTypes connectionType, int paperSizeInMillimeters)
        {
            this.ConnectionType = connectionType;
            this.paperSizeInMillimeters = paperSizeInMillimeters;
        }


        /// <summary>
        /// Handles opening and closing the connection 
        /// </summary>
        public async override Task<bool> PrintReceipt(List<MelriVik.Omni.Domain.DataModel.Base.Printer.PrintLine> receipt, bool allowDisconnect = true, PrinterConfig? printerConfig = null)
        {
            // The connection is closed in finally, whether printing succeeds or throws. The base
            // call always gets true for allowDisconnect, whatever the caller passed.
            try
            {
                await CheckDeviceConnection();

                if (await IsConnected())
                    Connection.Open();
                
                return await base.PrintReceipt(receipt, true, printerConfig);
            }
            finally
            {
                if (await IsConnected())
                    Connection.Close();
            }
        }
        /// <summary>
        /// Runs the blocking SDK write on a thread-pool thread and encodes the text as UTF-8.
        /// </summary>
        private async Task WriteToConnection(string text)
        {
            await Task.Run(() =>
            {
                Connection.Write(GetBytes(text));
            });
        }
        public async override Task<bool> Print(MelriVik.Omni.Domain.DataModel.Base.Printer.PrinterConfig printerConfig, string text, FontType fontType, FontSize fontSize)
        {
            return await Print(GetNormalText(printerConfig, text, fontSize, fontType));
        }

        /// <summary>
        /// Expects text that is already a complete ZPL format and sends it unchanged, reopening the
        /// link if needed.
        /// </summary>
        public async override Task<bool> Print(string text)
        {
            try
            {
                await CheckDeviceConnection();
                if (!Connection.Connected)
                    Connection.Open();
                
                await WriteToConnection(text);
            }
            catch (Exception e1)
            {
                throw;
            }
            return true;
        }
        

        public async override Task<bool> PrintBarCode(string data, BarcodeSystem barcodeSystem, int width, int height, int characterPosition)
        {
            try
            {
                await CheckDeviceConnection();

                if (!Connection.Connected)
                    Connection.Open();
                
                var barcode = GetBarcode(data, barcodeSystem, width, height);
                await WriteToConnection(barcode);
                // Waits until the printer has processed the buffered formats, so a jam or paper
                // fault surfaces here as an exception.
                PostPrintCheckStatus(Connection);
            }
            catch (Exception e1)
            {
                throw;
            }
            return true;
        }

        public override Task<bool> PrintLineFeed()
        {
            return Print(LineFeed());
        }

        public override Task<bool> LoadImageToPrinter(string base64Image, int width, int level, int keyCode)
        {
            //Not Used
            return Task.FromResult(true);
        }

        /// <summary>
        /// Reports false before any connection object exists, that is, before the first successful
        /// open.
        /// </summary>
        public override Task<bool> IsConnected()
        {
            if (Connection == null)
                return Task.FromResult(false);

            return Task.FromResult(Connection.Connected);
        }
        /// <summary>
        /// Runs the synchronous check on a thread-pool thread; the exceptions are the same.
        /// </summary>
        protected async Task CheckPrinterLanguageAsync(Connection connection)
        {
            await Task.Run(() =>
            {
                CheckPrinterLanguage(connection);
            });
        }
        /// <summary>
        /// Uses SGD getvar/setvar commands to read and set the printer's command language. Each
        /// query waits up to 500 ms for a first reply and 100 ms for further data.
        /// </summary>
        protected void CheckPrinterLanguage(Connection connection)
        {
            if (!connection.Connected)
                connection.Open();
           
            byte[] configLabel = connection.SendAndWaitForResponse(GetBytes("! U1 getvar \"device.languages\"\r\n"), 500, 100);
            string configString = Encoding.UTF8.GetString(configLabel, 0, configLabel.Length);
            // Returns early only when the reported languages include zpl and not line_print; any
            // other reply triggers the switch to zpl.
            if (!configString.Contains("line_print") && configString.Contains("zpl"))
            {
                return;
            }


            connection.Write(GetBytes("! U1 setvar \"device.languages\" \"zpl\"\r\n"));
            byte[] configLabel2 = connection.SendAndWaitForResponse(GetBytes("! U1 getvar \"device.languages\"\r\n"), 500, 100);
            configString = Encoding.UTF8.GetString(configLabel2, 0, configLabel2.Length);
            // Reads the setting back after the setvar and throws if zpl is still not reported.
            if (!configString.Contains("zpl"))
            {
                throw new ApplicationException("Printer language not set. Not a ZPL printer.");
            }

        }
        private async Task PostPrintCheckStatusAsync(Connection connection)
        {
            await Task.Run(() =>
            {
                PostPrintCheckStatus(connection);
            });
        }
        /// <summary>
        /// Polls the status until the receive buffer is empty or the printer stops being ready. If
        /// the printer is not ready at the end, it throws with the status text.
        /// </summary>
        protected void PostPrintCheckStatus(Connection connection)
        {
            ZebraPrinter printer = ZebraPrinterFactory.GetInstance(connection);
            Zebra.Sdk.Printer.PrinterStatus printerStatus = printer.GetCurrentStatus();
            while (printerStatus.numberOfFormatsInReceiveBuffer > 0 && printerStatus.isReadyToPrint)
            {
                printerStatus = printer.GetCurrentStatus();
            }

            if (!printerStatus.isReadyToPrint)
            {
                throw new ApplicationException("Error during print. Printer status: " + printerStatus.ToString());
            }
        }

        protected async Task PreCheckPrinterStatusAsync(Connection connection)
        {
            await Task.Run(() =>
            {
                PreCheckPrinterStatus(connection);
            });
        }
        /// <summary>
        /// A single status read that throws if the printer reports it cannot print, for example
        /// because of paper, head or pause conditions.
        /// </summary>
        protected void PreCheckPrinterStatus(Connection connection)
        {
            ZebraPrinter printer = ZebraPrinterFactory.GetInstance(connection);

            Zebra.Sdk.Printer.PrinterStatus printerStatus = printer.GetCurrentStatus();
            if (!printerStatus.isReadyToPrint)
            {
                throw new ApplicationException("Unable to print. Printer is " + printerStatus.ToString());
            }
        }

        protected async Task CheckPrinterResolutionAsync()
        {
            await Task.Run(CheckPrinterResolution);
        }
        /// <summary>
        /// Runs only while printerPrintWidth is still 0, so the width is read once per object.
        /// </summary>
        protected void CheckPrinterResolution()
        {
            if (printerPrintWidth != 0)
            {
                return;
            }

            if (!Connection.Connected)
                Connection.Open();
            
            // Sends ~HI and multiplies the third comma-separated field of the reply by the paper
            // size. For example, a field of 8 with 72 mm paper gives 576 dots.
            byte[] configLabel = Connection.SendAndWaitForResponse(GetBytes("~HI"), 500, 100);
            string configString = Encoding.UTF8.GetString(configLabel, 0, configLabel.Length);
            var res = configString.Split(',');
            int dots = Convert.ToInt32(res[2]);
            this.printerPrintWidth = dots * paperSizeInMillimeters;
        }
        /// <summary>
        /// Print width in dots; it stays 0 until CheckPrinterResolution has read it from the
        /// printer.
        /// </summary>
        protected int printerPrintWidth;
        #region get commands
        /// <summary>
        /// Turns one line of text into a ZPL format. Font settings from printerConfig are tried
        /// first; otherwise a built-in font is chosen by print width and size. Empty text becomes a
        /// single space so the field is never empty.
        /// </summary>
        private string GetNormalText(PrinterConfig printerConfig, string text, FontSize fontSize, FontType fontType)
        {
            // ^CI28 selects UTF-8 encoding for field data.
            string encodingHeader = "^CI28";

            string labelLength = "^LL30";

            string originOffset = "^FO1,10";
            // Bold is drawn by printing the same text twice, the second time shifted one dot right
            // and down.
            string originOffsetBold = "^FO2,11";

            if (string.IsNullOrEmpty(text))
                text = " ";

            if (printerConfig != null)
            {
                if (fontType == FontType.Bold)
                {
                    // Each config value is expected as three parts separated by ';'. The first
                    // names the font assigned to letter Z with ^CW, and the other two are the
                    // height and width passed to ^AZN. Any other part count falls through to the
                    // built-in fonts.
                    var config = FontFromConfig(printerConfig.PrinterBold);
                    if (config.Length == 3)
                        return $"^XA^POI^CWZ,{config[0]}^FS^XZ" +
                                Start + encodingHeader + labelLength + originOffset + $"^AZN,{config[1]},{config[2]}" + FieldData + text + FieldSeperator
                                + originOffsetBold + $"^AZN,{config[1]},{config[2]}" + FieldData + text + FieldSeperator + End;
                }
                else
                {
                    if (fontSize == FontSize.Normal)
                    {
                        var config = FontFromConfig(printerConfig.PrinterNormal);
                        if (config.Length == 3)
                            return $"^XA^POI^CWZ,{config[0]}^FS^XZ" +
                                Start + encodingHeader + labelLength + originOffset + $"^AZN,{config[1]},{config[2]}" + FieldData + text + FieldSeperator + End;
                    }

                    if (fontSize == FontSize.High)
                    {
                        var config = FontFromConfig(printerConfig.PrinterHigh);
                        if (config.Length == 3)
                        {
                            labelLength = "^LL40";
                            // The High variant puts the font assignment and the text in one format
                            // with a 40-dot label, instead of a separate assignment format
                            // followed by a text format.
                            return $"^XA^POI^CWZ,{config[0]}" + FieldSeperator +
                                encodingHeader + labelLength + originOffset + $"^AZN,{config[1]},{config[2]}" + FieldData + text + FieldSeperator + End;
                        }
                    }
                }
            }

            string fontValue = string.Empty;
            // The 576-dot threshold separates wide printers from narrower ones; each gets its own
            // font table.
            if (printerPrintWidth >= 576)
            {
                //Those commands work well for "XiIIII" - max printable width is 576 dots = 72mm
                if (fontSize == FontSize.Bold)
                {
                    fontValue = "^AAN,2,2";
                    labelLength = "^LL30";
                }
                else if (fontSize == FontSize.Normal)
                {
                    fontValue = "^AAN,15,12";
                    labelLength = "^LL30";
                }
                else if (fontSize == FontSize.High)
                {
                    fontValue = "^AAN,0,20";
                    labelLength = "^LL40";
                }
            }
            else
            {
                //Those commands work well for printer ZD420/ZT230 - max printable width is 408 dots or 57,002439024390243902439024390244 mm;
                if (fontSize == FontSize.Bold)
                {
                    fontValue = "^AAN,10,6";
                    labelLength = "^LL30";
                }
                else if (fontSize == FontSize.Normal)
                {
                    fontValue = "^AB,N";
                    labelLength = "^LL30";
                }
                else if (fontSize == FontSize.High)
                {
                    fontValue = "^AF,N,8,8";
                    labelLength = "^LL40";
                }
            }

            // Only the non-bold branch adds the UTF-8 header.
            if (fontType == FontType.Bold)
            {
                return Start + labelLength + originOffset + fontValue + FieldData + text + FieldSeperator
                    + originOffsetBold + fontValue + FieldData + text + FieldSeperator + End;
            }
            else if (fontType == FontType.Normal || fontType == FontType.Black)
            {
                return Start + encodingHeader + labelLength + originOffset + fontValue + FieldData + text + FieldSeperator + End;
            }
            else
            {
                // Any other font type yields an empty string, so nothing is printed.
                return string.Empty;
            }
        }

        /// <summary>
        /// Only Code39 and Code128 are laid out; other systems produce a format with no barcode
        /// field. The module width is reduced until the estimated barcode fits the print width, and
        /// the barcode is then centred.
        /// </summary>
        protected string GetBarcode(string text, BarcodeSystem barcodeSystem, int width, int height)
        {
            string originOffset = "^FO0,10";
            string labelLength = "";
            string fontValue = "";
            int textWidth = 0;

            switch (barcodeSystem)
            {
                case BarcodeSystem.Code39:
                    fontValue += $"^B3N,N,{height},Y,N";
                    fontValue += FieldData + text + FieldSeperator;

                    // For example, 10 characters at width 4 give (10·13 + 26)·4 = 624 dots. On a
                    // 576-dot printer the width becomes floor(576 / 624 · 4) = 3, the estimate
                    // becomes 468 and the x offset (576 − 468) / 2 = 54.
                    textWidth = (text.Length * 13 + 26) * width;
                    // The label is 40 dots longer than the bar height to leave room for the
                    // human-readable line printed below the bars.
                    labelLength = $"^LL{height + 40}";

                    //Decrease barcode width if it is wider than printer can print
                    if (textWidth > printerPrintWidth)
                    {
                        width = (int)Math.Floor((printerPrintWidth / (double)textWidth) * width);
                        textWidth = (text.Length * 13 + 26) * width;
                    }
                    originOffset = $"^FO{(((printerPrintWidth) - textWidth) / 2)},10";
                    break;
                case BarcodeSystem.Code128:
                    fontValue += $"^BCN,{height},Y,N,N";
                    fontValue += FieldData + text + FieldSeperator;
                    // For example, 10 characters at width 2 give (110 + 33)·2 = 286 dots, centred
                    // on 576 dots at x = 145.
                    textWidth = (text.Length * 11 + 22 + 11) * width;
                    labelLength = $"^LL{height + 40}";

                    //Decrease barcode width if it is wider than printer can print
                    if (textWidth > printerPrintWidth)
                    {
                        width = (int)Math.Floor((printerPrintWidth / (double)textWidth) * width);
                        textWidth = (text.Length * 11 + 22 + 11) * width;
                    }
                    originOffset = $"^FO{(((printerPrintWidth) - textWidth) / 2)},10";
                    break;
                case BarcodeSystem.EAN8:
                case BarcodeSystem.EAN13:
                case BarcodeSystem.EAN128:
                case BarcodeSystem.Std25:
                case BarcodeSystem.Int25:
                default:
                    //Those params are ignored for now for other BarcodeSystems
                    break;
            }

            // ^BY sets the module width used by the barcode field; 2 is the wide-to-narrow bar
            // ratio.
            string widthValue = $"^BY{width},2";

            return Start + originOffset + widthValue + labelLength + fontValue + End;
        }

        private string LineFeed()
        {
            // An 80-dot label holding only blanks, which feeds blank paper.
            return "^XA^POI^LL80^FO1,10^AD,N^FD   ^FS^XZ";


        }
        private string SolidLine()
        {
            // A line of 49 underscores in font P, used as a horizontal rule.
            return "^XA^POI^LL60^FO1,10^AP,N^FD" + string.Empty.PadRight(49, '_') + "^FS^XZ";
        }

        private string QRCode(string text)
        {
            // The QA prefix in the field data sets QR error correction level Q with automatic
            // input mode. This format has no ^POI, so it is not rotated.
            return "^XA^LL300^FO70,10^BQ,2,10^FDQA," + text + "^FS^XZ";
        }
        /// <summary>
        /// Splits a ';'-separated font setting into its parts for GetNormalText.
        /// </summary>
        protected string[] FontFromConfig(string config)
        {
            return config.Split(';');
        }

        /// <summary>
        /// All commands and text are sent to the printer as UTF-8, matching the ^CI28 header.
        /// </summary>
        protected byte[] GetBytes(string str)
        {
            return System.Text.Encoding.UTF8.GetBytes(str);
        }
        #endregion
    }
}
