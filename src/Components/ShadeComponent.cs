/*
 * Specializes the zone component for a shade. It reports level changes, checks the zone's control
 * type once the definition arrives, and offers shade moves. Both handlers are attached in the
 * constructor to events the base class raises, so status updates taken in by Accept become
 * LevelChanged events. All commands go out through the shared processor.
 */
using BradeMex.NET.Bodies;
using BradeMex.NET.Commands;
using BradeMex.NET.Models;
using BradeMex.NET.Models.Enums;
using Serilog;
using Serilog.Core;
using System;
using System.Threading.Tasks;

namespace BradeMex.NET.Components
{
    public class ShadeComponent : ZoneComponent
    {
        private readonly ILogger _log = Log.ForContext<ZoneComponent>();

        public ShadeComponent(int zoneId, BradeMexProcessor processor) : base(zoneId, processor)
        {
            ZoneStatusChanged += OnLevelChanged;
            DefinitionObtained += OnDefinitionObtained;
        }

        /// <summary>
        /// Raised only for status updates that carry a level; a status without one is passed over
        /// with no event.
        /// </summary>
        public event EventHandler<LevelChangedEventArgs>? LevelChanged;

        /// <summary>
        /// Returns null, with a warning, when the status carries no level.
        /// </summary>
        public async Task<int?> GetOrRequestLevelAsync()
        {
            var status = await GetOrRequestZoneStatusAsync();
            if (status.Level.HasValue)
            {
                return status.Level.Value;
            }
            _log.Warning("Zone {ZoneId} level is not available.", ZoneId);
            return null;
        }

        /// <summary>
        /// The level is passed on as given, with no range check here.
        /// </summary>
        public async Task GoToShadeLevel(float level, TimeSpan? delay = null)
        {
            await _processor.ExecuteCommandAsync(
                new GoToShadeLevelCommand(ZoneId, level, delay));
        }

        /// <summary>
        /// Raise, lower and stop each send one command for this zone and complete when the
        /// processor's ExecuteCommandAsync completes.
        /// </summary>
        public async Task RaiseShade()
        {
            await _processor.ExecuteCommandAsync(new RaiseShadeCommand(ZoneId));
        }

        public async Task LowerShade()
        {
            await _processor.ExecuteCommandAsync(new LowerShadeCommand(ZoneId));
        }

        public async Task StopShade()
        {
            await _processor.ExecuteCommandAsync(new StopCommand(ZoneId));
        }

        /// <summary>
        /// A wrong control type is only logged; the component keeps working.
        /// </summary>
        private void OnDefinitionObtained(object? sender, EventArgs e)
        {
            _log.Debug("Validating Shade for Zone {ZoneId}.", ZoneId);
            if (_zoneDefinition == null)
                return;
            if (_zoneDefinition.ControlType != ControlType.Shade)
                _log.Error("Zone {ZoneId} is not control type \"Shade\", but \"Shade\" was created.", ZoneId);
            else
                _log.Information("Shade for Zone {ZoneId} is valid.", ZoneId);
        }

        private void OnLevelChanged(object? sender, EventArgs args)
        {
            // Reads the status that the base class stored just before it raised ZoneStatusChanged.
            if (_zoneStatus?.Level != null)
                LevelChanged?.Invoke(this, new LevelChangedEventArgs(_zoneStatus.Level));
        }
    }
}
