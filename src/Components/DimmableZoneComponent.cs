/*
 * Zone component for dimmers. It turns zone status changes into LevelChanged events, reads and
 * sets the dimmed level through the processor, and checks the zone definition's control type once
 * the definition arrives.
 */
using Serilog;
using Serilog.Core;

namespace BradeMex.NET.Components;

public class DimmableZoneComponent : ZoneComponent
{
    private readonly ILogger _log = Log.ForContext<ZoneComponent>();

     public DimmableZoneComponent(int zoneId, BradeMexProcessor processor) : base(zoneId, processor)
     {
         DefinitionObtained += OnDefinitionObtained;
         // Status changes whose cached status has no Level raise no LevelChanged event.
         ZoneStatusChanged += (sender, args) =>
         {
             if (_zoneStatus?.Level != null)
             {
                 _log.Debug("DimmableZone {ZoneId} status changed to {Level}", ZoneId, _zoneStatus?.Level);
                 LevelChanged?.Invoke(this, new LevelChangedEventArgs(_zoneStatus.Level.Value));
             }
         };
     }

     public event EventHandler<LevelChangedEventArgs>? LevelChanged;

     public async Task<int?> GetOrRequestLevelAsync()
     {
         var status = await GetOrRequestZoneStatusAsync();
         // A missing level yields null with a debug log instead of an exception.
         if (status.Level.HasValue)
         {
             return status.Level.Value;
         }

         _log.Debug("Zone {ZoneId} level is not available.", ZoneId);
         return null;
     }

     /// <summary>
     /// The level is passed on as given, with no range check here.
     /// </summary>
     public async Task GoToDimmedLevelAsync(ushort level)
     {
         var command = new Commands.GoToDimmedLevelCommand(ZoneId, level);
         // Only the command is sent; the cached zone status is not changed here.
         await _processor.ExecuteCommandAsync(command);
     }

     private void OnDefinitionObtained(object? sender, EventArgs e)
     {
         _log.Debug("Validating DimmableZoneComponent for Zone {ZoneId}.", ZoneId);
        
         // Runs when DefinitionObtained fires; each outcome of the check is only logged.
         if (_zoneDefinition == null)
         {
             _log.Error("Zone definition for Zone {ZoneId} is null.", ZoneId);
             return;
         }
        
         // A control type other than dimmer is only logged. The component keeps running.
         if (_zoneDefinition.ControlType != Models.Enums.ControlType.Dimmed)
         {
             _log.Error("Zone {ZoneId} is not dimmable, but DimmableZoneComponent was created.", ZoneId);
             return;
         }
        
         _log.Debug("DimmableZoneComponent for Zone {ZoneId} is valid.", ZoneId);
     }
}
