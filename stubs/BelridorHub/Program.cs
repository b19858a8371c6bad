// Stand-in for the BradeMex hub, a device these machines lack: starts Hub (see Hub.cs) with the
// layout file given on the command line, or layout.json beside this program, until Ctrl+C.
using System.Runtime.InteropServices;
using BelridorHub;

var layout = Layout.Load(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "layout.json"));
await using var hub = new Hub(layout);
hub.Start();
Console.WriteLine($"Hub stand-in listening on {Hub.Address}:{Hub.LeapPort} and :{Hub.PairingPort}. Ctrl+C stops it.");

var stopped = new TaskCompletionSource();
using var sigint = PosixSignalRegistration.Create(PosixSignal.SIGINT, c => { c.Cancel = true; stopped.TrySetResult(); });
using var sigterm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stopped.TrySetResult(); });
await stopped.Task;
