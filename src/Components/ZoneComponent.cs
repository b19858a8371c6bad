/*
 * Base for zone components: it keeps the latest zone status and the zone definition, and lets
 * subclasses react through two events. Accept takes incoming zone and multi-zone messages, stores
 * the status for this zone and raises ZoneStatusChanged. Construction starts a background loop
 * that requests the definition, retrying every five seconds until a request succeeds, then stores
 * it and raises DefinitionObtained. Cleanup and Dispose both cancel that loop through the shared
 * token source.
 */
using BradeMex.NET.Bodies;
using BradeMex.NET.Commands;
using BradeMex.NET.Models;
using System;
using System.Buffers.Text;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BradeMex.NET.Components
{
    /// <summary>
    /// Represents basic functionality for zone-based components, including handling zone status updates and managing client tags.
    /// </summary>
    public class ZoneComponent : IComponent, IDisposable
    {
        protected BradeMexProcessor _processor;
        protected ZoneDefinition? _zoneDefinition = null;
        protected ZoneStatus? _zoneStatus = null;

        /// <summary>
        /// Defaults to the processor's shared zone-subscriber tag, rather than obtaining a tag per
        /// component as the LED component does.
        /// </summary>
        public string? TargetClientTag { get; set; } = BradeMexProcessor.ZoneSubscriberClientTag;
        public ZoneComponent(int zoneId, BradeMexProcessor processor)
        {
            ZoneId = zoneId;
            _processor = processor;

            // _cts is already set here because field initializers run before the constructor body.
            LoopObtainDefinition(_cts.Token);
        }

        public event EventHandler ZoneStatusChanged;
        protected event EventHandler DefinitionObtained;
        private CancellationTokenSource _cts = new CancellationTokenSource();

        protected int ZoneId { get; private set; }

        /// <summary>
        /// ZoneStatusChanged fires for every zone or multi-zone message that holds this zone's status.
        /// </summary>
        public void Accept(LeapBaseMessage message)
        {
            if (message is LeapMessage<ZoneBody> zoneMessageBody)
            {
                if (zoneMessageBody.Body.Ids.Contains((uint)ZoneId))
                {
                    _zoneStatus = zoneMessageBody.Body.ZoneStatus;
                    ZoneStatusChanged?.Invoke(this, EventArgs.Empty);
                }
            }
            else if (message is LeapMessage<MultiZoneBody> multiZoneMessageBody)
            {
                // When several statuses match, the last one is kept and the event is raised once.
                // For example, two entries for zone 5 leave the second one stored.
                var matching = multiZoneMessageBody.Body.ZoneStatuses.Where(status => status.GetId() == ZoneId).ToList();
                foreach (var status in matching)
                {
                    _zoneStatus = status;
                }
                if (matching.Count > 0)
                    ZoneStatusChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Cleanup(BradeMexProcessor processor)
        {
            _cts.Cancel();
        }

        public void Dispose()
        {
            _cts.Cancel();
            _cts.Dispose();
        }

        public async Task<ZoneDefinition> GetDefinition()
        {
            return await _processor.ExecuteCommandAsync(new GetZoneDefinitionCommand(ZoneId));
        }

        public Task<ZoneStatus> GetOrRequestZoneStatusAsync()
        {
            // A status fetched from the processor is returned but not stored; only Accept fills
            // _zoneStatus.
            return _zoneStatus != null ?
                Task.FromResult(_zoneStatus) :
                _processor.ExecuteCommandAsync(new GetZoneStatusCommand(ZoneId));
        }

        private void LoopObtainDefinition(CancellationToken token)
        {
            Task.Run(async () =>
            {
                while (_zoneDefinition == null)
                {
                    try
                    {
                        // Checked on each pass so that Cleanup or Dispose ends the loop before the
                        // next request.
                        if (token.IsCancellationRequested)
                        {
                            break;
                        }
                        var def = await _processor.ExecuteCommandAsync(new GetZoneDefinitionCommand(ZoneId));
                        _zoneDefinition = def;
                        DefinitionObtained?.Invoke(this, EventArgs.Empty);
                        break;
                    }
                    catch
                    {
                        // Any failure waits five seconds before the next try. Cancellation during
                        // that wait ends the loop through the delay's cancellation exception.
                        await Task.Delay(5000, token);
                    }
                }
            }, token);
        }
    }
}
