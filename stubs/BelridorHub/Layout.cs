// Part of the stand-in for the BradeMex hub (see Hub.cs): what the stand-in hub holds, read from
// a JSON file.
using Newtonsoft.Json;

namespace BelridorHub;

public class Layout
{
    public string UserName { get; set; } = "";
    public string Password { get; set; } = "";

    /// <summary>Whether the pairing button has been pressed, i.e. the caller has physical access.</summary>
    public bool PairingButtonPressed { get; set; }

    public List<ZoneLayout> Zones { get; set; } = [];
    public List<AreaLayout> Areas { get; set; } = [];
    public List<int> Buttons { get; set; } = [];
    public List<int> Leds { get; set; } = [];

    public static Layout Load(string path) =>
        JsonConvert.DeserializeObject<Layout>(File.ReadAllText(path))
        ?? throw new InvalidDataException($"{path} holds no layout");
}

/// <summary>A zone; ControlType is named as in BradeMex.NET's ControlType (Dimmed, Switched, Shade, ...).</summary>
public record ZoneLayout(int Id, string Name, string ControlType);

public record AreaLayout(int Id, string Name);
