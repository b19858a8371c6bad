using BradeMex.NET.Bodies;
using BradeMex.NET.Models;
using BradeMex.NET.Models.Enums;

namespace BradeMex.NET.Helpers;

public class ProtocolUtil
{
    /// <summary>
    /// Builds a LEAP command message to subscribe to area status updates.
    /// </summary>
    /// <returns></returns>
    public static LeapBaseMessage BuildAllAreaSubscribe()
    {
        // This subscribes to status for every area at once rather than to one area's URL.
        return new LeapBaseMessage
        {
            CommuniqueType = CommuniqueType.SubscribeRequest,
            Header = new LeapHeader
            {
                Url = "/area/status"
            }
        };
    }

    /// <summary>
    /// Builds a LEAP command message to subscribe to zone status updates.
    /// </summary>
    /// <returns></returns>
    public static LeapBaseMessage BuildAllZoneSubscribe()
    {
        // The directive tells the hub to leave the body out of its reply, so the answer to this
        // subscribe carries only a header.
        return new LeapBaseMessage
        {
            CommuniqueType = CommuniqueType.SubscribeRequest,
            Header = new LeapHeader
            {
                Url = "/zone/status",
                Directives = new LeapDirectives
                {
                    SuppressMessageBody = true
                }
            }
        };
    }

    /// <summary>
    /// Builds a LEAP command message to create an area control command.
    /// </summary>
    /// <param name="id"></param>
    /// <param name="mode"></param>
    /// <param name="level"></param>
    /// <param name="fadeTime"></param>
    /// <returns></returns>
    public static LeapBaseMessage BuildAreaCommandCreateRequest(int id, CommandType mode, ushort level,
        short fadeTime)
    {
        var message = new LeapMessage<CommandBody>();

        // Only the hours, minutes and seconds parts are sent as "HH:MM:SS", so 90 gives
        // "00:01:30". A short tops out at 32767 s, which is 9:06:07, so no days part is ever
        // dropped.
        var fadeTimeSpan = TimeSpan.FromSeconds(fadeTime);

        message.CommuniqueType = CommuniqueType.CreateRequest;
        // Area commands go to the area's command processor, not to a zone URL.
        message.Header.Url = $"/area/{id}/commandprocessor";
        message.Body = new CommandBody
        {
            Command = new LeapCommand
            {
                CommandType = mode
            }
        };
        // Only a group lighting level command carries parameters. For any other mode, level and
        // fadeTime are ignored and only the command type is sent.
        if (mode == CommandType.GoToGroupLightingLevel)
        {
            message.Body.Command.GroupLightingLevelParameters = new GroupLightingLevelParameters
            {
                Level = level,
                FadeTime = $"{fadeTimeSpan.Hours:D2}:{fadeTimeSpan.Minutes:D2}:{fadeTimeSpan.Seconds:D2}"
            };
        }

        return message;
    }


    /// <summary>
    /// Builds a LEAP command message to read an area definition.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static LeapBaseMessage BuildAreaDefinitionReadRequest(uint id)
    {
        return new LeapBaseMessage
        {
            CommuniqueType = CommuniqueType.ReadRequest,
            Header = new LeapHeader
            {
                Url = $"/area/{id}"
            }
        };
    }

    /// <summary>
    /// Builds a LEAP command message to go to a scene in an area.
    /// </summary>
    /// <param name="sceneHref"></param>
    /// <param name="areaId"></param>
    /// <returns></returns>
    public static LeapBaseMessage BuildAreaGoToSceneCommand(string sceneHref, int areaId)
    {
        // The scene is picked by its href, which is sent as given without any check.
        return new LeapMessage<CommandBody>()
        {
            CommuniqueType = CommuniqueType.CreateRequest,
            Header = new LeapHeader()
            {
                Url = $"/area/{areaId}/commandprocessor"
            },
            Body = new CommandBody
            {
                Command = new LeapCommand
                {
                    CommandType = CommandType.GoToScene,
                    GoToSceneParameters = new GoToSceneParameters
                    {
                        CurrentScene = new CurrentScene
                        {
                            href = sceneHref,
                        },
                    }
                }
            }
        };
    }

    /// <summary>
    /// Builds a LEAP command message to read an area status.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static LeapBaseMessage BuildAreaStatusReadRequest(uint id)
    {
        return new LeapBaseMessage
        {
            CommuniqueType = CommuniqueType.ReadRequest,
            Header = new LeapHeader
            {
                Url = $"/area/{id}/status"
            }
        };
    }

    /// <summary>
    /// Builds a LEAP command message to subscribe to button status updates.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static LeapBaseMessage BuildButtonStatusSubscribeRequest(int id)
    {
        return new LeapBaseMessage
        {
            CommuniqueType = CommuniqueType.SubscribeRequest,
            Header = new LeapHeader
            {
                Url = $"/button/{id}/status/event"
            }
        };
    }

    /// <summary>
    /// Builds a zone-level dimmed level command. Level is sent unchanged, with no range check here.
    /// </summary>
    public static LeapBaseMessage BuildGoToDimmedLevelRequest(int zoneId, ushort level)
    {
        return new LeapMessage<CommandBody>
        {
            CommuniqueType = CommuniqueType.CreateRequest,
            Header = new LeapHeader
            {
                Url = $"/zone/{zoneId}/commandprocessor"
            },
            Body = new CommandBody
            {
                Command = new LeapCommand
                {
                    CommandType = CommandType.GoToDimmedLevel,
                    DimmedLevelParameters = new DimmedLevelParameters
                    {
                        Level = level
                    }
                }
            }
        };
    }

    /// <summary>
    /// Builds a LEAP command message to go to a group lighting level.
    /// </summary>
    /// <param name="areaId"></param>
    /// <param name="parameters"></param>
    /// <returns></returns>
    public static LeapBaseMessage BuildGoToGroupLightingLevelRequest(int areaId, GroupLightingLevelParameters parameters)
    {
        // The parameters object is placed in the body as given, so its level and fade time must
        // already be in wire form.
        return new LeapMessage<CommandBody>
        {
            CommuniqueType = CommuniqueType.CreateRequest,
            Header = new LeapHeader
            {
                Url = $"/area/{areaId}/commandprocessor"
            },
            Body = new CommandBody
            {
                Command = new LeapCommand
                {
                    CommandType = CommandType.GoToGroupLightingLevel,
                    GroupLightingLevelParameters = parameters
                }
            }
        };
    }

    /// <summary>
    /// Builds a LEAP command message to raise a shade.
    /// </summary>
    /// <param name="zoneId"></param>
    /// <returns></returns>
    public static LeapBaseMessage BuildRaiseShadeCommand(int zoneId)
    {
        return new LeapMessage<CommandBody>
        {
            CommuniqueType = CommuniqueType.CreateRequest,
            Header = new LeapHeader
            {
                Url = $"/zone/{zoneId}/commandprocessor"
            },
            Body = new CommandBody
            {
                Command = new LeapCommand
                {
                    CommandType = CommandType.Raise
                }
            }
        };
    }

    /// <summary>
    /// Builds a LEAP command message to lower a shade.
    /// </summary>
    /// <param name="zoneId"></param>
    /// <returns></returns>
    public static LeapBaseMessage BuildLowerShadeCommand(int zoneId)
    {
        return new LeapMessage<CommandBody>
        {
            CommuniqueType = CommuniqueType.CreateRequest,
            Header = new LeapHeader
            {
                Url = $"/zone/{zoneId}/commandprocessor"
            },
            Body = new CommandBody
            {
                Command = new LeapCommand
                {
                    CommandType = CommandType.Lower
                }
            }
        };
    }

    /// <summary>
    /// Builds a LEAP command message to go to a shade level.
    /// </summary>
    /// <param name="level"></param>
    /// <param name="zoneId"></param>
    /// <returns></returns>
    public static LeapBaseMessage BuildGoToShadeLevelCommand(float level, int zoneId, TimeSpan? delayTime = null)
    {
        // Level is sent as given. A fade time is added only when delayTime is set.
        return new LeapMessage<CommandBody>
        {
            CommuniqueType = CommuniqueType.CreateRequest,
            Header = new LeapHeader
            {
                Url = $"/zone/{zoneId}/commandprocessor"
            },
            Body = new CommandBody
            {
                Command = new LeapCommand
                {
                    CommandType = CommandType.GoToShadeLevel,
                    ShadeLevelParameters = new ShadeLevelParameters
                    {
                        Level = level,
                        FadeTime = delayTime == null ? null : $"{(delayTime.Value.Hours):D2}:{(delayTime.Value.Minutes):D2}:{(delayTime.Value.Seconds):D2}"
                    }
                }
            }
        };
    }
    
    /// <summary>
    /// Builds a LEAP command message to go to a shade level.
    /// </summary>
    /// <param name="level"></param>
    /// <param name="tilt"></param>
    /// <param name="zoneId"></param>
    /// <param name="delayTime"></param>
    /// <returns></returns>
    public static LeapBaseMessage BuildGoToShadeLevelWithTiltCommand(float? level, float? tilt, int zoneId, TimeSpan? delayTime = null)
    {
        // Either level or tilt may be null, and each is sent as given.
        return new LeapMessage<CommandBody>
        {
            CommuniqueType = CommuniqueType.CreateRequest,
            Header = new LeapHeader
            {
                Url = $"/zone/{zoneId}/commandprocessor"
            },
            Body = new CommandBody
            {
                Command = new LeapCommand
                {
                    CommandType = CommandType.GoToShadeLevelWithTilt,
                    ShadeWithTiltLevelParameters = new ShadeWithTiltLevelParameters
                    {
                        Level = level,
                        Tilt = tilt,  
                        FadeTime = delayTime == null ? null : $"{(delayTime.Value.Hours):D2}:{(delayTime.Value.Minutes):D2}:{(delayTime.Value.Seconds):D2}"
                    }
                }
            }
        };
    }

    /// <summary>
    /// Builds a LEAP command message to go to a switched level.
    /// </summary>
    /// <param name="zoneId"></param>
    /// <param name="switchedLevel"></param>
    /// <returns></returns>
    public static LeapBaseMessage BuildGoToSwitchedLevelRequest(int zoneId, SwitchedLevel switchedLevel)
    {
        return new LeapMessage<CommandBody>
        {
            CommuniqueType = CommuniqueType.CreateRequest,
            Header = new LeapHeader
            {
                Url = $"/zone/{zoneId}/commandprocessor"
            },
            Body = new CommandBody
            {
                Command = new LeapCommand
                {
                    CommandType = CommandType.GoToSwitchedLevel,
                    SwitchedLevelParameters = new SwitchedLevelParameters
                    {
                        SwitchedLevel = switchedLevel
                    }
                }
            }
        };
    }

    /// <summary>
    /// Builds a LEAP command message to read led status
    /// </summary>
    /// <param name="ledId"></param>
    /// <returns></returns>
    public static LeapBaseMessage BuildLedStatusRequest(int ledId)
    {
        // A one-time read, unlike the subscribe requests below, which keep sending updates.
        var message = new LeapBaseMessage { CommuniqueType = CommuniqueType.ReadRequest, Header = new LeapHeader { Url = $"/led/{ledId}/status" } };
        return message;
    }

    /// <summary>
    /// Builds a LEAP command message to subscribe to status of a single LED
    /// </summary>
    /// <param name="ledId"></param>
    /// <returns></returns>
    public static LeapBaseMessage BuildLedStatusSubscribeRequest(int ledId)
    {
        var message = new LeapBaseMessage { CommuniqueType = CommuniqueType.SubscribeRequest, Header = new LeapHeader { Url = $"/led/{ledId}/status" } };
        return message;
    }

    /// <summary>
    /// Builds the same subscribe message as BuildLedStatusSubscribeRequest but takes a uint id.
    /// </summary>
    public static LeapBaseMessage BuildLedSubscribeRequest(uint id)
    {
        var message = new LeapBaseMessage { CommuniqueType = CommuniqueType.SubscribeRequest, Header = new LeapHeader { Url = $"/led/{id}/status" } };
        return message;
    }

    /// <summary>
    /// Builds the Login message from the given username and passowrd.
    /// </summary>
    /// <param name="username"></param>
    /// <param name="password"></param>
    /// <returns></returns>
    public static LeapBaseMessage BuildLoginMessage(string username, string password)
    {

        // Login is sent as an update to /login. The body type marks it as a single login
        // definition in the application context.
        var message = new LeapMessage<LoginUpdateBody>
        {
            CommuniqueType = CommuniqueType.UpdateRequest,
            Header = new LeapHeader { MessageBodyType = MessageBodyType.OneLoginDefinition, Url = $"/login" },
            Body = new LoginUpdateBody
            {
                Login = new LoginBody
                {
                    ContextType = ContextType.Application,
                    LoginId = username,
                    Password = password
                }
            }
        };
        return message;
    }

    /// <summary>
    /// Builds a LEAP command message to trigger a button command
    /// </summary>
    /// <param name="buttonId"></param>
    /// <param name="commandType"></param>
    /// <returns></returns>
    public static LeapBaseMessage BuildTriggerButtonCommand(int buttonId, ButtonEventState commandType)
    {
        // The press type goes in as the command type, and the button's id is carried only in the
        // URL.
        var message = new LeapMessage<TriggerButtonCommandBody>
        {
            CommuniqueType = CommuniqueType.CreateRequest,
            Header = new LeapHeader { Url = $"/button/{buttonId}/commandprocessor" },
            Body = new TriggerButtonCommandBody
            {
                Command = new TriggerButtonCommandSubBody
                {
                    CommandType = commandType
                }
            }
        };
        return message;
    }

    /// <summary>
    /// Builds a LEAP command message to update the state of an LED
    /// </summary>
    /// <param name="ledId"></param>
    /// <param name="state"></param>
    /// <returns></returns>
    public static LeapBaseMessage BuildUpdateLedStateCommand(int ledId, LEDState state)
    {
        var message = new LeapMessage<LEDBody>
        {
            CommuniqueType = CommuniqueType.UpdateRequest,
            Header = new LeapHeader { Url = $"/led/{ledId}/status" },
            Body = new LEDBody { LEDStatus = new LEDStatus { State = state } }
        };
        return message;
    }

    /// <summary>
    /// Builds a LEAP command message to read a zone definition
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static LeapBaseMessage BuildZoneDefinitionReadRequest(int id)
    {
        return new LeapBaseMessage
        {
            CommuniqueType = CommuniqueType.ReadRequest,
            Header = new LeapHeader
            {
                Url = $"/zone/{id}"
            }
        };
    }

    /// <summary>
    /// Builds a LEAP command message to read a zone status
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static LeapBaseMessage BuildZoneStatusReadRequest(int id)
    {
        return new LeapBaseMessage
        {
            CommuniqueType = CommuniqueType.ReadRequest,
            Header = new LeapHeader
            {
                Url = $"/zone/{id}/status"
            }
        };
    }
}
