// The device: dotnet run --project stubs/AndroidHost -- [--pref key=value ...] [--script file]
// Starts the app as Android does, then reads commands (from the script, else standard input) and prints the
// screen after each: type <id> <text>, tap <id>, tap-row <list-id> <n>, button <positive|negative>, back,
// wait <ms>, screen, broadcast <action> [key=value ...], quit.
AndroidHost.PaymentApps.Install();
return AndroidHost.Device.Main(args, typeof(Presentation.Activities.Base.PosApplication).Assembly, Console.In, Console.Out);
