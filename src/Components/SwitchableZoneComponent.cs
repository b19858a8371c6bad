/*
 * Specializes the zone component for on/off zones. Status events from the base class become
 * LevelChanged events that carry the SwitchedLevel, and the definition is checked for the Switched
 * control type. Switching is sent as a GoToSwitchedLevelCommand. The handlers are attached in the
 * constructor and fire from the base class.
 */
using BradeMex.NET.Bodies;
using BradeMex.NET.Commands;
using BradeMex.NET.Models;
using BradeMex.NET.Models.Enums;
using Serilog;
using System;
using System.Threading.Tasks;

namespace BradeMex.NET.Components
{
    public class SwitchableZoneComponent : ZoneComponent
    {
        private readonly ILogger _log = Log.ForContext<ZoneComponent>();

        public SwitchableZoneComponent(int zoneId, BradeMexProcessor processor) : base(zoneId, processor)
        {
            ZoneStatusChanged += OnSwitchedChanged;
            DefinitionObtained += OnDefinitionObtained;
        }

        public event EventHandler<SwitchedLevelChangedEventArgs>? LevelChanged;

        public async Task<bool?> GetOrRequestLevelAsync()
        {
            var status = await GetOrRequestZoneStatusAsync();
            if (status.SwitchedLevel.HasValue)
            {
                // Maps On to true and every other SwitchedLevel value to false. A status with no
                // switched level yields null after the warning.
                return status.SwitchedLevel == SwitchedLevel.On;
            }
            _log.Warning("Zone {ZoneId} level is not available.", ZoneId);
            return null;
        }

        public async Task GoToSwitchedLevelAsync(SwitchedLevel level)
        {
            await _processor.ExecuteCommandAsync(new GoToSwitchedLevelCommand(ZoneId, level));
        }

        /// <summary>
        /// A wrong control type is only logged; the component keeps working.
        /// </summary>
        private void OnDefinitionObtained(object? sender, EventArgs e)
        {
            _log.Debug("Validating SwitchableZoneComponent for Zone {ZoneId}.", ZoneId);
            if (_zoneDefinition == null)
                return;
            if (_zoneDefinition.ControlType != ControlType.Switched)
                _log.Error("Zone {ZoneId} is not switchable, but SwitchableZoneComponent was created.", ZoneId);
        }

        private void OnSwitchedChanged(object? sender, EventArgs args)
        {
            // Fires only when the stored status has a switched level and passes that value, so
            // subscribers never receive null.
            if (_zoneStatus?.SwitchedLevel != null)
                LevelChanged?.Invoke(this, new SwitchedLevelChangedEventArgs(_zoneStatus.SwitchedLevel.Value));
        }
    }

    public class SwitchedLevelChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Carries the new on/off value, set once here and read-only outside this class.
        /// </summary>
        public SwitchedLevelChangedEventArgs(SwitchedLevel level)
        {
            Level = level;
        }
        public SwitchedLevel Level { get; private set; }
    }
}
