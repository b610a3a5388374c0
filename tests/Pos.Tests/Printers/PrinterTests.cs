using Android.App;
using Com.Seltetec.Pdflib;
using Infrastructure.Devices.Printer.Base;
using Infrastructure.Devices.Printer.Base.Utils;
using Infrastructure.Devices.Printer.EpsonEpos;
using Infrastructure.Devices.Printer.Seltetec;
using MelriVik.Omni.Domain.DataModel.Base.Printer;
using MelriVik.Omni.Domain.DataModel.Base.Utils;
using ZebraPrinter = Infrastructure.Devices.Printer.LinkOS.Printer;

namespace Pos.Tests.Printers
{
    // The device stand-ins keep what they received per address; the tests of this class run one at a time.
    public class PrinterTests
    {
        // A 100x50 PNG.
        const string Logo = "data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAAGQAAAAyCAAAAACPXiFiAAAALElEQVR42u3NMQEAAAwCIPuX1gx7dkEB0geRSCQSiUQikUgkEolEIpFIJDcDFlN1li1fnJYAAAAASUVORK5CYII=";

        /// <summary>
        /// Code 39 by default. The refused-barcode test passes Code 93 instead.
        /// </summary>
        internal static List<PrintLine> Receipt(BarcodeSystem barcodeType = BarcodeSystem.Code39) => new List<PrintLine>
        {
            new PrintLine { Text = "Receipt 1001" },
            new PrintLine { LineType = PrintLineType.Barcode, Text = "1001", BarcodeType = barcodeType, Width = 2, Height = 50 },
            new PrintLine { LineType = PrintLineType.Image, Base64Image = Logo },
            new PrintLine { LineType = PrintLineType.NewLine }
        };

        /// <summary>
        /// The second argument is true here; the last list test shows that with false the PED
        /// printer is left out.
        /// </summary>
        static bool Offered(PrinterBase printer) => PrinterBase.GetAvailablePrinters(PlatformType.App, true).Any(x => x.PrinterType == printer.PrinterType);

        [Theory]
        [InlineData(PrinterConnectionTypes.Bluetooth, "00:11:62:AA:BB:01", "BT:00:11:62:AA:BB:01")]
        [InlineData(PrinterConnectionTypes.Tcp, "127.0.0.1", "TCP:127.0.0.1")]
        public async Task Epson_prints_a_receipt_over_bluetooth_and_tcp(PrinterConnectionTypes connectionType, string address, string target)
        {
            // Received is static and keyed by target, so an entry from the other data row or an
            // earlier test is removed first.
            Com.Epson.Epos2.Printer.Printer.Received.Remove(target);
            var printer = new EposPrinter(Application.Context, connectionType, PrinterModels.TMT88, PrinterLanguages.ESCPOS);

            Assert.True(await printer.Connect(address));
            Assert.True(await printer.PrintReceipt(Receipt()));

            // The paper width is asked for before connecting, so the TM-T88 takes the narrow 360 dots.
            Assert.Equal(new[] { "align 1", "text Receipt 1001", "barcode 7 1001", "image 360x180", "feed 2", "cut" }, Com.Epson.Epos2.Printer.Printer.Received[target]);
            Assert.True(Offered(printer));
        }

        [Theory]
        [InlineData(PrinterConnectionTypes.Bluetooth, "AC:3F:A4:00:00:01", "AC:3F:A4:00:00:01")]
        [InlineData(PrinterConnectionTypes.Tcp, "127.0.0.1", "127.0.0.1:9100")]
        public async Task Zebra_prints_a_receipt_as_zpl_over_bluetooth_and_tcp(PrinterConnectionTypes connectionType, string address, string device)
        {
            // Adds the bonded device that the Bluetooth row connects to. The TCP row does not use
            // it.
            AndroidHost.Device.BondedBluetoothDevices["AC:3F:A4:00:00:01"] = "XXRAJ ZQ320";
            Zebra.Sdk.Comm.ConnectionA.Received.Remove(device);
            var printer = new ZebraPrinter(connectionType, 72);

            Assert.True(await printer.Connect(address));
            Assert.True(await printer.PrintReceipt(Receipt()));

            // Zebra records are keyed by the plain address for Bluetooth and by address and port
            // for TCP.
            var received = Zebra.Sdk.Comm.ConnectionA.Received[device];
            // Five sends: the text, the barcode, one more entry not checked here, the 100x50 logo
            // and a closing send with ^LL, ZPL's label length.
            Assert.Equal(5, received.Count);
            Assert.Contains("^FDReceipt 1001^FS", received[0]);
            Assert.Contains("^B3N,N,50,Y,N^FD1001^FS", received[1]); // ^B3 is ZPL's Code 39
            Assert.Equal("image 100x50 at 238,0", received[3]);
            Assert.Contains("^LL80", received[4]);
            // After PrintReceipt the Zebra driver no longer reports itself connected.
            Assert.False(await printer.IsConnected());
            Assert.True(Offered(printer));
        }

        [Fact]
        public async Task Bixolon_prints_a_receipt_in_one_transaction()
        {
            var printer = new UposPrinter(Application.Context, PrinterModels.SPP_R200III, PrinterLanguages.US);

            Assert.True(await printer.Connect("74:F0:7D:00:00:01"));
            Assert.True(await printer.PrintReceipt(Receipt()));

            // The first entry ends with the text line; the rest are raster data and the new lines.
            var received = Com.Bxl.Services.Posprinter.POSPrinterService12.Received["74:F0:7D:00:00:01"];
            Assert.EndsWith("Receipt 1001" + Environment.NewLine, received[0]);
            // The barcode, drawn at the 384-dot line width, and the logo go as raster data.
            Assert.Equal(new[] { "data 2408 bytes", "data 658 bytes", Environment.NewLine, Environment.NewLine }, received.Skip(1));
            Assert.True(Offered(printer));

            // Disconnecting closes the device that Connect opened.
            Assert.True(await printer.Disconnect());
            Assert.False(await printer.IsConnected());
        }

        [Fact]
        public async Task A_barcode_the_printer_cannot_print_is_refused_before_anything_prints()
        {
            var printer = new EposPrinter(Application.Context, PrinterConnectionTypes.Tcp, PrinterModels.TMT20, PrinterLanguages.ESCPOS);
            await printer.Connect("127.0.0.2");

            // The exception's message carries the barcode's text, "1001".
            var refused = await Assert.ThrowsAsync<BarcodeInvalidException>(() => printer.PrintReceipt(Receipt(BarcodeSystem.Code93)));

            Assert.Equal("1001", refused.Message);
            Assert.False(Com.Epson.Epos2.Printer.Printer.Received.ContainsKey("TCP:127.0.0.2"));
        }

        [Fact]
        public void Printers_offered_for_the_app()
        {
            // Assert.Equal compares sequences, so this fixes both the set of printers and their
            // order.
            Assert.Equal(new[] { PrinterTypes.Demo, PrinterTypes.NavPrint, PrinterTypes.ZebraLinkOSBluetooth, PrinterTypes.ZebraLinkOSNetwork, PrinterTypes.PedPrint, PrinterTypes.EpsonEposBluetooth, PrinterTypes.EpsonEposNetwork, PrinterTypes.SeltetecBluetooth, PrinterTypes.SunmiBuiltIn },
                PrinterBase.GetAvailablePrinters(PlatformType.App, true).Select(x => x.PrinterType));
            Assert.DoesNotContain(PrinterBase.GetAvailablePrinters(PlatformType.App, false), x => x.PrinterType == PrinterTypes.PedPrint);
        }

        [Fact]
        public void PdfCore_refuses_its_licence()
        {
            // The PDF library rejects the "no-key" licence in the constructor with a Java
            // throwable.
            var refused = Assert.Throws<Java.Lang.Throwable>(() => new PdfCore(Application.Context, new License("no-key")));

            Assert.Contains("licence is not valid", refused.Message);
        }
    }
}
