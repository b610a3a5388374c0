// The device: dotnet run --project stubs/AndroidHost -- [--pref key=value ...] [--bluetooth address=name ...]
// [--extra key=value ...] [--script file]
// Starts the app as Android does, then reads commands (from the script, else standard input) and prints the
// screen after each: type <id> <text>, tap <id>, tap-row <list-id> <n>, button <positive|negative>, back,
// wait <ms>, screen, broadcast <action> [key=value ...], key <keycode>, pick <file>, rear-scan <barcode>, quit.
AndroidHost.PaymentApps.Install();
// The PAX terminal's rear scanner: a barcode held to it.
AndroidHost.Device.Commands["rear-scan"] = Com.Pax.Dal.TerminalScanner.Rear.Present;
return AndroidHost.Device.Main(args, typeof(Presentation.Activities.Base.PosApplication).Assembly, Console.In, Console.Out);
