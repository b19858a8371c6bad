/*
 * Read-only Newtonsoft converter that picks the concrete LEAP message type from the JSON header
 * before filling it. ReadJson loads the whole object, asks Create for an empty instance, then has
 * the serializer populate that instance from the same JObject. The generic LeapMessage type chosen
 * therefore decides which body class the payload is deserialized into. LeapMessageJsonConverter
 * maps Header.MessageBodyType to a typed body and otherwise falls back to a plain LeapBaseMessage.
 * With CanWrite false, writing is left to the serializer's default handling.
 */
using BradeMex.NET.Bodies;
using BradeMex.NET.Models;
using BradeMex.NET.Models.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;

namespace BradeMex.NET.Helpers
{
    /// <summary>
    /// Base for converters that must inspect the JSON before deciding what object to create. T
    /// limits which types the converter handles.
    /// </summary>
    public abstract class CustomJsonConverter<T> : JsonConverter
    {
        /// <summary>
        /// Receives the fully parsed object so a subclass can look at any field, and returns the
        /// empty instance that ReadJson then fills.
        /// </summary>
        protected abstract T Create(Type objectType, JObject jObject);

        /// <summary>
        /// False tells Newtonsoft to serialize these types normally, so WriteJson is not reached
        /// through normal serialization.
        /// </summary>
        public override bool CanWrite => false;

        public override bool CanConvert(Type objectType)
        {
            // Matches T itself and any subclass, so LeapMessage<...> subtypes of LeapBaseMessage
            // are also routed here.
            return typeof(T).IsAssignableFrom(objectType);
        }

        /// <summary>
        /// existingValue is ignored and a fresh target is always made. Reading from
        /// jObject.CreateReader() lets the same JSON be walked twice: once to choose the type and
        /// once to fill it.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Load JObject from stream
            var jObject = JObject.Load(reader);
            // Create target object based on JObject
            var target = this.Create(objectType, jObject);
            // Populate the object properties
            serializer.Populate(jObject.CreateReader(), target);

            return target;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Chooses the LeapMessage body type from the MessageBodyType name in the message header.
    /// </summary>
    public class LeapMessageJsonConverter : CustomJsonConverter<LeapBaseMessage>
    {
        protected override LeapBaseMessage Create(Type objectType, JObject jObject)
        {
            try
            {
                // This is a path query, so a message without a Header or without a MessageBodyType
                // gives null and falls through to the base message.
                var token = jObject.SelectToken("Header.MessageBodyType");

                // Parsed case-insensitively by enum name, so "onezonestatus" matches
                // OneZoneStatus. An unknown name throws and is handled by the catch. A numeric
                // string such as "999" parses to an undefined value, matches no case and falls
                // through to the base message.
                if (token != null)
                    switch (
                        (MessageBodyType)Enum.Parse(typeof(MessageBodyType),
                            token.ToString(), true))
                    {
                        // These recognised types have no typed body here. The break sends them to
                        // a plain LeapBaseMessage, the same as unknown types.
                        case MessageBodyType.MultipleAreaDefinition:
                        case MessageBodyType.MultipleDimmedLevelAssignmentDefinition:
                        case MessageBodyType.MultipleFanSpeedAssignmentDefinition:
                        case MessageBodyType.MultipleEmergencyDefinition:
                        case MessageBodyType.MultipleOccupancyGroupDefinition:
                        case MessageBodyType.MultipleOccupancyGroupStatus:
                        case MessageBodyType.MultipleProgrammingModelDefinition:
                        case MessageBodyType.MultipleReceptacleLevelAssignmentDefinition:
                        case MessageBodyType.MultipleSpectrumTuningLevelAssignmentDefinition:
                        case MessageBodyType.MultipleSwitchedLevelAssignmentDefinition:
                        case MessageBodyType.MultipleVirtualButtonDefinition:
                        case MessageBodyType.MultipleVirtualButtonDefinitionSummary:
                        case MessageBodyType.OneButtonDefinition:
                        case MessageBodyType.OneButtonGroupDefinition:
                        case MessageBodyType.OneLEDDefinition:
                        case MessageBodyType.OneOccupancySensorDefinition:
                        case MessageBodyType.OnePresetDefinition:
                        case MessageBodyType.OneProgrammingModelDefinition:
                        case MessageBodyType.OneProjectDefinition:
                        case MessageBodyType.OneVirtualButtonDefinition:
                            break;
                       
                        // Each returning case creates a LeapMessage whose generic argument fixes
                        // the body class that Populate deserializes into.
                        case MessageBodyType.OneClientSettingDefinition:
                            return new LeapMessage<Bodies.VersionUpdateBody>();

                        case MessageBodyType.OneLoginDefinition:
                            return new LeapMessage<Bodies.LoginUpdateBody>();

                        case MessageBodyType.OnePingResponse:
                            return new LeapMessage<Bodies.PingBody>();

                        case MessageBodyType.OneLEDStatus:
                            return new LeapMessage<Bodies.LEDBody>();
                        case MessageBodyType.ExceptionDetail:
                            return new LeapMessage<Bodies.ExceptionBody>();

                        // Zone Data Messages
                        case MessageBodyType.OneZoneStatus:
                            return new LeapMessage<Bodies.ZoneBody>();
                        // The One and Multiple variants of a type map to separate single and
                        // collection body classes.
                        case MessageBodyType.MultipleZoneStatus:
                            return new LeapMessage<Bodies.MultiZoneBody>();


                        case MessageBodyType.OneZoneTypeGroupStatus:
                            return new LeapMessage<Bodies.ZoneTypeGroupBody>();
                        case MessageBodyType.MultipleZoneTypeGroupStatus:
                            return new LeapMessage<Bodies.MultiZoneTypeGroupBody>();

                        // Area Data Messsages
                        case MessageBodyType.OneAreaDefinition:
                            return new LeapMessage<Bodies.OneAreaDefinitionBody>();
                        case MessageBodyType.OneAreaStatus:
                            return new LeapMessage<Bodies.AreaBody>();
                        case MessageBodyType.MultipleAreaStatus:
                            return new LeapMessage<Bodies.MultiAreaBody>();

                        case MessageBodyType.OneSystemLoadSheddingStatus:
                            return new LeapMessage<Bodies.LoadShedBody>();
                        case MessageBodyType.OneButtonStatusEvent:
                            return new LeapMessage<Bodies.ButtonStatusBody>();

                        // Emergency Data Messages
                        case MessageBodyType.OneEmergencyStatus:
                            return new LeapMessage<Bodies.EmergencyBody>();
                        case MessageBodyType.MultipleEmergencyStatus:
                            return new LeapMessage<Bodies.MultiEmergencyBody>();

                        case MessageBodyType.OneDeviceStatus:
                            return new LeapMessage<Bodies.DeviceBody>();
                        case MessageBodyType.MultipleDeviceStatus:
                            return new LeapMessage<Bodies.MultiDeviceBody>();
                        case MessageBodyType.OneOccupancySensorStatus:
                            return new LeapMessage<Bodies.OccupancySensorBody>();
                        case MessageBodyType.MultipleOccupancySensorStatus:
                            return new LeapMessage<Bodies.MultiOccupancySensorBody>();

                        //Zone Definitions
                        case MessageBodyType.OneZoneDefinition:
                            return new LeapMessage<Bodies.ZoneDefinitionBody>();
                        case MessageBodyType.MultipleZoneDefinition:
                            return new LeapMessage<Bodies.MultiZoneDefinitionBody>();

                        case MessageBodyType.MultipleAreaSummaryDefinition:
                            // This body class is taken from the Models.Bodies namespace rather
                            // than Bodies.
                            return new LeapMessage<Models.Bodies.MultipleAreaSummaryDefinitionBody>();
                    }

                // Reached when the header has no body type, for the listed types that break, and
                // for values that match no case.
                return new LeapBaseMessage();
            }
            catch
            {
                // Any exception during type selection, such as an unrecognised name, yields the
                // base message instead of failing the whole read.
                return new LeapBaseMessage();
            }
        }

        /// <summary>
        /// Checks only a top-level key of the given object. A key that is present with a JSON null
        /// value still counts as existing, because the indexer returns a null token and not a C#
        /// null.
        /// </summary>
        bool FieldExists(string fieldName, JObject jObject)
        {
            return jObject[fieldName] != null;
        }
    }
}
