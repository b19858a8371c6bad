using BradeMex.NET.Models.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// Leap Command class
    /// </summary>
    public class LeapCommand
    {
        /// <summary>
        /// CCOLevel Type (AssessChange/ClosedClose/ClosedOpen/MomentaryPulse)
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public CCOLevelParameters? CCOLevelParameters { get; set; }

        /// <summary>
        /// Command Type (GoToDimmedLevel/GoToLevel/GoToWhiteTuningLevel/GoToSwitchedLevel/GoToSpectrumTuningLevel/GoToFanSpeed/"Raise/Lower/Stop")
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public CommandType CommandType { get; set; }

        /// <summary>
        /// DimmedLevel class with level and fade time
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DimmedLevelParameters? DimmedLevelParameters { get; set; }

        /// <summary>
        /// FanSpeedParameters class
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public FanSpeedParameters? FanSpeedParameters { get; set; }

        /// <summary>
        /// GoToSceneParameters class
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public GoToSceneParameters? GoToSceneParameters { get; set; }

        /// <summary>
        /// GroupLightingLevelParameters class
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public GroupLightingLevelParameters? GroupLightingLevelParameters { get; set; }

        /// <summary>
        /// ReceptacleLevelParameters class
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public ReceptacleLevelParameters? ReceptacleLevelParameters { get; set; }

        /// <summary>
        /// ShadeLevelParameters class
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public ShadeLevelParameters? ShadeLevelParameters { get; set; }

        /// <summary>
        /// ShadeWithTiltLevelParameters class
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public ShadeWithTiltLevelParameters? ShadeWithTiltLevelParameters { get; set; }

        /// <summary>
        /// ShadeWithTiltWhenClosedLevelParameters class
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public ShadeWithTiltWhenClosedLevelParameters? ShadeWithTiltWhenClosedLevelParameters{ get; set; }
        /// <summary>
        /// SpectrumTuningLevelParameters class
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public SpectrumTuningLevelParameters? SpectrumTuningLevelParameters { get; set; }

        /// <summary>
        /// SwitchedLevelParameters class
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public SwitchedLevelParameters? SwitchedLevelParameters { get; set; }

        /// <summary>
        /// WhiteTuningLevelParameters Parameters class
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public WhiteTuningLevelParameters? WhiteTuningLevelParameters { get; set; }
    }
}
