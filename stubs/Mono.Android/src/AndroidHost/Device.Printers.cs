// Not an Android type: the paper that comes out of the printers the device talks to. A printer stand-in hands
// over what it printed as text; the device shows it once on the next screen, under the printer it went to.
namespace AndroidHost
{
    public static partial class Device
    {
        // printer: the printer's name and address ("Epson TCP:127.0.0.1"); text: its lines, blank lines kept.
        public static void Printed(string printer, string text)
        {
            // Paper fed out with nothing on it shows nothing.
            if (text.Trim().Length > 0)
            {
                Event("printed on " + printer + ":" + string.Concat(text.TrimEnd().Split('\n').Select(l => "\n  | " + l.TrimEnd('\r'))));
            }
        }
    }
}
