/*
 * Body type tags for messages; Unknown is 0, and no member is given an explicit value, so each
 * value comes only from its position in the list.
 */
namespace BradeMex.NET.Models.Enums
{
    public enum MessageBodyType
    {
        Unknown = 0,
        AdvancedToggleProgrammingModel,
        DualActionProgrammingModel,
        ExceptionDetail,
        MultipleAreaDefinition,
        MultipleAreaStatus,
        MultipleAreaSummaryDefinition,
        MultipleButtonGroupDefinition,
        MultipleButtonStatusEvent,
        MultipleCCOLevelAssignmentDefinition,
        MultipleControlStationDefinition,
        MultipleDeviceDefinition,
        MultipleDeviceStatus,
        MultipleDimmedLevelAssignmentDefinition,
        MultipleFanSpeedAssignmentDefinition,
        /// <summary>
        /// MultipleEmergencyDefinition is 15 because it follows
        /// MultipleFanSpeedAssignmentDefinition (14); swapping the two would change both values.
        /// </summary>
        MultipleEmergencyDefinition,
        MultipleEmergencyStatus,
        MultipleOccupancyGroupDefinition,
        MultipleOccupancyGroupStatus,
        MultipleOccupancySensorStatus,
        MultipleProgrammingModelDefinition,
        MultipleReceptacleLevelAssignmentDefinition,
        MultipleSpectrumTuningLevelAssignmentDefinition,
        MultipleSwitchedLevelAssignmentDefinition,
        MultipleVirtualButtonDefinition,
        MultipleVirtualButtonDefinitionSummary,
        MultipleZoneDefinition,
        MultipleZoneStatus,
        MultipleZoneTypeGroupStatus,
        OneAreaDefinition,
        OneAreaStatus,
        OneButtonDefinition,
        OneButtonGroupDefinition,
        OneButtonStatusEvent,
        OneClientSettingDefinition,
        OneDeviceStatus,
        OneLEDDefinition,
        OneLEDStatus,
        OneLoginDefinition,
        OneOccupancySensorDefinition,
        OneOccupancySensorStatus,
        OnePingResponse,
        OnePresetDefinition,
        OneProgrammingModelDefinition,
        OneProjectDefinition,
        OneSystemLoadSheddingStatus,
        OneVirtualButtonDefinition,
        OneZoneDefinition,
        OneZoneStatus,
        OneZoneTypeGroupStatus,
        /// <summary>
        /// OneEmergencyStatus comes after OneZoneTypeGroupStatus instead of sitting next to the
        /// other One members, which gives it the value 50; moving it would renumber it and every
        /// member after it.
        /// </summary>
        OneEmergencyStatus,
        /// <summary>
        /// The two Single members come last, at 51 and 52.
        /// </summary>
        SingleActionProgrammingModel,
        SingleSceneRaiseProgrammingModel
    }
}
