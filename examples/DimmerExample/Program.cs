// Example: sends one dimmer zone to a level and prints the level that the hub reports back.
// Usage: DimmerExample <host> <user> <password> <zone id> <level>
using BradeMex.NET;
using BradeMex.NET.Components;

if (args.Length != 5 || !int.TryParse(args[3], out var zoneId) || !ushort.TryParse(args[4], out var level))
{
    Console.Error.WriteLine("Usage: DimmerExample <host> <user> <password> <zone id> <level>");
    return 2;
}

await using var processor = new BradeMexProcessor(BradeMexOptions.CreateWithUsernamePasswordAuth(args[0], args[1], args[2]));
await processor.ReadyTcs.Task.WaitAsync(TimeSpan.FromSeconds(30));

var dimmer = new DimmableZoneComponent(zoneId, processor);
processor.AddComponent(dimmer);
await dimmer.GoToDimmedLevelAsync(level);
Console.WriteLine($"Zone {zoneId} level: {await dimmer.GetOrRequestLevelAsync()}");
return 0;
