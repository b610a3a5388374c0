using EU.Nets.Lab.Smartpos.Sdk.Utility.Printer;
using Infrastructure.Devices.Printer.Base;
using MelriVik.Omni.Domain.DataModel.Base.Printer;
using PedPrinter = Infrastructure.Devices.Printer.PedPrinter.Printer;

namespace Pos.Tests.Printers
{
    // The PED printer prints on the payment terminal's printer through the payment plugin. The PAX terminal is
    // one device that other tests print on too, so these run on their own.
    [CollectionDefinition("PED printer", DisableParallelization = true)]
    public class PedPrinterCollection
    {
    }

    [Collection("PED printer")]
    public class PedPrinterTests
    {
        [Fact]
        public async Task Ped_prints_a_receipt_on_the_PAX_terminal_printer()
        {
            var plugin = new MelveDex.Plugin.Pax.Hardware.EAManagement("ped");
            await plugin.InitAsync();
            PrinterBase printer = new PedPrinter(plugin);
            Assert.True(await printer.Connect());
            Com.Pax.Dal.TerminalPrinter.Log.Clear();

            Assert.True(await printer.PrintReceipt(PrinterTests.Receipt()));

            // The text, the barcode drawn as a bitmap, the logo, then the terminal's line feed.
            var expected = new[] { "Left 26: Receipt 1001", "[bitmap 400x50]", "[bitmap 100x50]" }.Concat(Enumerable.Repeat("\n", 6));
            Assert.Equal(expected, Com.Pax.Dal.TerminalPrinter.Log);
        }

        [Fact]
        public async Task Ped_reports_a_receipt_cut_off_at_a_line_feed_the_terminal_cannot_print()
        {
            var plugin = new MelveDex.Plugin.Nets.SmartPOS.EAManagement("ped");
            await plugin.InitAsync();
            PrinterBase printer = new PedPrinter(plugin);
            await printer.Connect();
            DefaultPrinter.Log.Clear();

            Assert.False(await printer.PrintReceipt(new List<PrintLine> { new PrintLine { Text = "Receipt 1002" }, new PrintLine { LineType = PrintLineType.LineFeed }, new PrintLine { Text = "Thank you" } }));

            Assert.Equal(new[] { "Receipt 1002" }, DefaultPrinter.Log);
        }
    }
}
