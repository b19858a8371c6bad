/*
 * Specializes the zone component for a shade with tilt. Status events from the base class become
 * LevelChanged events that carry both level and tilt. The zone definition is checked for the
 * ShadeWithTilt control type. Level, tilt and stop commands go through the shared processor, and
 * both handlers are attached in the constructor and fire from the base class.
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
    public class ShadeWithTiltComponent : ZoneComponent
    {
        private readonly ILogger _log = Log.ForContext<ZoneComponent>();

        public ShadeWithTiltComponent(int zoneId, BradeMexProcessor processor) : base(zoneId, processor)
        {
            ZoneStatusChanged += OnLevelChanged;
            DefinitionObtained += OnDefinitionObtained;
        }

        public event EventHandler<LevelWithTiltChangedEventArgs>? LevelChanged;

        /// <summary>
        /// Returns null, with a warning, when the status carries no level.
        /// </summary>
        public async Task<int?> GetOrRequestLevelAsync()
        {
            // Only the level is read from the status here; tilt reaches callers only through
            // LevelChanged.
            var status = await GetOrRequestZoneStatusAsync();
            if (status.Level.HasValue)
            {
                return status.Level.Value;
            }
            _log.Warning("Zone {ZoneId} level is not available.", ZoneId);
            return null;
        }

        /// <summary>
        /// Either value may be null and is forwarded unchanged to the command.
        /// </summary>
        public async Task GoToShadeLevelWithTilt(float? level, float? tilt, TimeSpan? delay = null)
        {
            await _processor.ExecuteCommandAsync(
                new GoToShadeLevelWithTiltCommand(ZoneId, level, tilt, delay));
        }

        public async Task StopShade()
        {
            await _processor.ExecuteCommandAsync(new StopCommand(ZoneId));
        }

        public async Task StopTilt()
        {
            await _processor.ExecuteCommandAsync(new StopTiltCommand(ZoneId));
        }

        /// <summary>
        /// A wrong control type is only logged; the component keeps working.
        /// </summary>
        private void OnDefinitionObtained(object? sender, EventArgs e)
        {
            _log.Debug("Validating ShadeWithTilt for Zone {ZoneId}.", ZoneId);
            if (_zoneDefinition == null)
                return;
            // Unlike the plain shade component, a matching control type logs nothing here.
            if (_zoneDefinition.ControlType != ControlType.ShadeWithTilt)
                _log.Error("Zone {ZoneId} is not control type \"ShadeWithTilt\", but \"ShadeWithTilt\" was created.", ZoneId);
        }

        private void OnLevelChanged(object? sender, EventArgs args)
        {
            // The event needs a level: a status that holds only a tilt raises nothing, while a
            // null tilt is passed along when a level is present.
            if (_zoneStatus?.Level != null)
                LevelChanged?.Invoke(this, new LevelWithTiltChangedEventArgs(
                    _zoneStatus.Level, _zoneStatus.Tilt));
        }
    }
}
