/*
 * Tracks the status of one area and sends commands for it through the shared processor. Messages
 * passed to Accept are filtered by area id and folded into the cached AreaStatus by
 * MergeAreaStatus, then AreaStatusChanged is raised. The GetOrRequest methods read that cache and
 * ask the processor only when nothing is cached yet. GoToSceneAsync writes the new scene into the
 * cache itself once its command completes.
 */
using BradeMex.NET.Bodies;
using BradeMex.NET.Commands;
using BradeMex.NET.Helpers;
using BradeMex.NET.Models;
using BradeMex.NET.Models.Enums;
using Serilog;

namespace BradeMex.NET.Components;

public class AreaComponent : IComponent, IDisposable
{
    private readonly ILogger _log = Log.ForContext<ZoneComponent>();
    protected readonly BradeMexProcessor _processor;
    /// <summary>
    /// Null until the first message or request; once set, later merges write into this same object.
    /// </summary>
    protected AreaStatus? AreaStatus;

    protected readonly CancellationTokenSource _cts = new();

    public AreaComponent(int areaId, BradeMexProcessor processor)
    {
        AreaId = areaId;
        _processor = processor;
    }
    public int AreaId { get; private set; }
    public string TargetClientTag { get; set; } = BradeMexProcessor.AreaSubscriberClientTag;
    public event EventHandler<AreaStatus>? AreaStatusChanged;

    public void Accept(LeapBaseMessage message)
    {
        switch (message)
        {
            case LeapMessage<AreaBody> areaMessage:
                // Single-area bodies carry their ids as unsigned values, so AreaId is cast to
                // match; a body naming several areas that include this one still counts.
                if (areaMessage.Body.Ids.Contains((uint)AreaId))
                {
                    MergeAreaStatus(areaMessage.Body.AreaStatus);
                    if (AreaStatusChanged != null) AreaStatusChanged(this, AreaStatus);
                }
                break;
            case LeapMessage<MultiAreaBody> multiAreaMessage:
                // Several statuses can match; they are merged in list order, so a later one wins
                // for any field both set.
                var matching = multiAreaMessage.Body.AreaStatuses.Where(status => status.GetId() == AreaId).ToList();
                foreach (var status in matching)
                    MergeAreaStatus(status);

                // Raised once per message, and only when at least one status matched.
                if (AreaStatusChanged != null && matching.Count > 0)
                    AreaStatusChanged(this, AreaStatus);
                break;
        }
    }

    /// <summary>
    /// A null field in the update keeps the cached value, so an update can set a field but never
    /// clear it. Example: cached Level 40, incoming Level null and Tilt 10 leaves Level 40 and sets
    /// Tilt 10.
    /// </summary>
    private void MergeAreaStatus(AreaStatus incoming)
    {
        if (incoming == null)
            return;

        // Initialize AreaStatus if it doesn't exist
        if (AreaStatus == null)
        {
            AreaStatus = incoming; // No merge needed; assign directly
            return;
        }

        // Merge fields selectively
        AreaStatus.CCOLevel = incoming.CCOLevel ?? AreaStatus.CCOLevel;
        AreaStatus.ColorTuningStatus = incoming.ColorTuningStatus ?? AreaStatus.ColorTuningStatus;
        AreaStatus.DualSetPointHvacStatus = incoming.DualSetPointHvacStatus ?? AreaStatus.DualSetPointHvacStatus;
        AreaStatus.FanSpeed = incoming.FanSpeed ?? AreaStatus.FanSpeed;
        AreaStatus.href = incoming.href ?? AreaStatus.href;
        AreaStatus.Level = incoming.Level ?? AreaStatus.Level;
        AreaStatus.ReceptacleLevel = incoming.ReceptacleLevel ?? AreaStatus.ReceptacleLevel;
        AreaStatus.SingleSetPointHvacStatus = incoming.SingleSetPointHvacStatus ?? AreaStatus.SingleSetPointHvacStatus;
        AreaStatus.SwitchedLevel = incoming.SwitchedLevel ?? AreaStatus.SwitchedLevel;
        AreaStatus.Tilt = incoming.Tilt ?? AreaStatus.Tilt;
        AreaStatus.Vibrancy = incoming.Vibrancy ?? AreaStatus.Vibrancy;
        AreaStatus.CurrentScene = incoming.CurrentScene ?? AreaStatus.CurrentScene;
        AreaStatus.InstantaneousMaxPower = incoming.InstantaneousMaxPower ?? AreaStatus.InstantaneousMaxPower;
        AreaStatus.InstantaneousPower = incoming.InstantaneousPower ?? AreaStatus.InstantaneousPower;
        AreaStatus.OccupancyStatus = incoming.OccupancyStatus ?? AreaStatus.OccupancyStatus;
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

    /// <summary>
    /// A fetched status replaces the cache wholesale instead of being merged, and nothing is
    /// fetched while any status is cached.
    /// </summary>
    public async Task<AreaStatus> GetOrRequestAreaStatusAsync()
    {
        if (AreaStatus != null)
            return AreaStatus;

        AreaStatus = await _processor.ExecuteCommandAsync(new GetAreaStatusCommand(AreaId));
        return AreaStatus;
    }

    public async Task<int?> GetOrRequestDimmedLevelAsync()
    {
        var status = await GetOrRequestAreaStatusAsync();

        // A null Level is read as the area having no dimmed level; the cached status is not
        // refreshed to check.
        if (status.Level != null)
            return status.Level;

        _log.Warning("Area does not support dimmed level. Returning null.");
        return null;
    }

    public async Task<SwitchedLevel?> GetOrRequestSwitchedLevelAsync()
    {
        var status = await GetOrRequestAreaStatusAsync();

        if (status.SwitchedLevel != null) return status.SwitchedLevel;

        _log.Warning("Area does not support switched level. Returning null.");
        return null;
    }


    public async Task GoToGroupLightingLevelAsync(GroupLightingLevelParameters parameters)
    {
        await _processor.ExecuteCommandAsync(new GoToGroupLightingLevelCommand(AreaId, parameters));
    }

    /// <summary>
    ///     Sets the requested scene for the given area Id.
    /// </summary>
    public async Task GoToSceneAsync(string href)
    {
        // The cache and listeners are updated only after the command returns; if it throws,
        // neither is touched.
        await _processor.ExecuteCommandAsync(new AreaGoToSceneCommand(href, AreaId));

        // Only CurrentScene is set, so the merge leaves every other cached field unchanged; with
        // no cache yet, this partial status becomes the cache.
        MergeAreaStatus(new AreaStatus
        {
            CurrentScene = new CurrentScene
            {
                href = href
            }
        });

        if (AreaStatusChanged != null) AreaStatusChanged(this, AreaStatus);
    }
}
