/*
 * Checks the library's message building and decoding without a hub. It covers the wire form of the
 * login request, the choice of typed body from the header's MessageBodyType, ids parsed from
 * hrefs, HVAC capability lookups, the formatting of fade times, and how AreaComponent merges
 * partial status updates. Messages are checked either as JSON through Newtonsoft or as objects
 * directly.
 */
using BradeMex.NET.Bodies;
using BradeMex.NET.Components;
using BradeMex.NET.Helpers;
using BradeMex.NET.Models;
using BradeMex.NET.Models.Enums;
using BradeMex.NET.Models.SubClasses;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BradeMex.NET.Tests;

public class ProtocolTests
{
    [Fact]
    public void LoginMessage_IsAnUpdateToLogin_WithTheApplicationContextAndCredentials()
    {
        // The message is serialized and reparsed so that the assertions check the JSON field names
        // sent on the wire rather than the C# property names.
        var json = JObject.Parse(JsonConvert.SerializeObject(ProtocolUtil.BuildLoginMessage("admin", "secret")));

        Assert.Equal("UpdateRequest", (string?)json["CommuniqueType"]);
        Assert.Equal("/login", (string?)json["Header"]!["Url"]);
        Assert.Equal("OneLoginDefinition", (string?)json["Header"]!["MessageBodyType"]);
        var login = json["Body"]!["Login"]!;
        Assert.Equal("Application", (string?)login["ContextType"]);
        Assert.Equal("admin", (string?)login["LoginId"]);
        Assert.Equal("secret", (string?)login["Password"]);
    }

    /// <summary>
    /// This wraps a body in a minimal ReadResponse envelope with StatusCode "200 OK" and the given
    /// MessageBodyType, so each case differs only in type name and body.
    /// </summary>
    private static LeapBaseMessage Decode(string bodyType, string body) =>
        JsonConvert.DeserializeObject<LeapBaseMessage>(
            $"{{\"CommuniqueType\":\"ReadResponse\",\"Header\":{{\"StatusCode\":\"200 OK\",\"MessageBodyType\":\"{bodyType}\"}},\"Body\":{body}}}")!;

    [Fact]
    public void Decoding_PicksTheBodyTypeThatTheHeaderNames()
    {
        // The href "/zone/3/status" yields Ids [3], and Level 40 arrives as a ushort.
        var zone = Assert.IsType<LeapMessage<ZoneBody>>(
            Decode("OneZoneStatus", "{\"ZoneStatus\":{\"href\":\"/zone/3/status\",\"Level\":40}}"));
        Assert.Equal((ushort)40, zone.Body.ZoneStatus.Level);
        Assert.Equal([3u], zone.Body.Ids);

        var areas = Assert.IsType<LeapMessage<MultiAreaBody>>(
            Decode("MultipleAreaStatus", "{\"AreaStatuses\":[{\"href\":\"/area/1/status\",\"Level\":5},{\"href\":\"/area/2/status\",\"Level\":6}]}"));
        Assert.Equal([1u, 2u], areas.Body.Ids);

        var error = Assert.IsType<LeapMessage<ExceptionBody>>(
            Decode("ExceptionDetail", "{\"Message\":\"no such zone\"}"));
        Assert.Equal("no such zone", error.Body.Message);

        var area = Assert.IsType<LeapMessage<OneAreaDefinitionBody>>(
            Decode("OneAreaDefinition", "{\"Area\":{\"href\":\"/area/2\",\"Name\":\"Hall\"}}"));
        Assert.Equal([2u], area.Body.Ids);
        var zones = Assert.IsType<LeapMessage<MultiZoneDefinitionBody>>(
            Decode("MultipleZoneDefinition", "{\"Zones\":[{\"href\":\"/zone/1\"},{\"href\":\"/zone/4\"}]}"));
        Assert.Equal([1u, 4u], zones.Body.Ids);
        // An empty body for a known type still produces the typed message, with no ids.
        Assert.Empty(Assert.IsType<LeapMessage<MultiZoneBody>>(Decode("MultipleZoneStatus", "{}")).Body.Ids);

        // A body type with no mapping falls back to a plain LeapBaseMessage, and its header is
        // still read.
        var untyped = Decode("OneButtonDefinition", "{\"Button\":{}}");
        Assert.Equal(typeof(LeapBaseMessage), untyped.GetType());
        Assert.Equal("200 OK", untyped.Header.StatusCode);
    }

    [Fact]
    public void Ids_AreReadFromTheStatusHrefs()
    {
        Assert.Equal(7, new ZoneStatus { href = "/zone/7/status" }.GetId());
        // An href with no number segment gives -1 instead of throwing.
        Assert.Equal(-1, new ZoneStatus { href = "/zone/status" }.GetId());
        Assert.Equal([12u], new ZoneBody { ZoneStatus = { href = "/zone/12/status" } }.Ids);
        Assert.Equal([2u], new AreaBody { AreaStatus = { href = "/area/2/status" } }.Ids);
        // "/area/2" lacks the status form, so no id is read even though it contains a number.
        Assert.Empty(new AreaBody { AreaStatus = { href = "/area/2" } }.Ids);
        Assert.Equal([1u], new LEDBody { LEDStatus = { href = "/led/1/status" } }.Ids);
        // 99999999999 exceeds uint's maximum of 4294967295, so the id is dropped rather than
        // wrapped.
        Assert.Empty(new LEDBody { LEDStatus = { href = "/led/99999999999/status" } }.Ids);
        // A body built with defaults has no href and yields no ids.
        Assert.Empty(new DeviceBody().Ids);
    }

    [Fact]
    public void HvacProperties_SupportWhatTheyList_AndNothingOfAListTheyLack()
    {
        var properties = JsonConvert.DeserializeObject<SingleSetPointHVACProperties>("{\"FanModes\":[\"Auto\"]}")!;

        // The Supports methods return 1 or 0, not bool, and a list that is absent from the JSON,
        // such as OperatingModes here, counts as unsupported.
        Assert.Equal(1, properties.SupportsFanModes(HvacFanMode.Auto));
        Assert.Equal(0, properties.SupportsOperatingModes(HvacOperatingMode.Cool));
    }

    [Fact]
    public void FadeTimes_AreSentAsHoursMinutesSeconds()
    {
        // 90 seconds is written as "00:01:30" in hours:minutes:seconds.
        var area = (LeapMessage<CommandBody>)ProtocolUtil.BuildAreaCommandCreateRequest(1, CommandType.GoToGroupLightingLevel, 50, 90);
        Assert.Equal("00:01:30", area.Body.Command.GroupLightingLevelParameters!.FadeTime);
        var scene = (LeapMessage<CommandBody>)ProtocolUtil.BuildAreaCommandCreateRequest(1, CommandType.GoToScene, 50, 90);
        // GoToScene carries no lighting-level parameters, so the fade value is not sent for a
        // scene.
        Assert.Null(scene.Body.Command.GroupLightingLevelParameters);

        // TimeSpan(1, 2, 3) is formatted as "01:02:03".
        var shade = (LeapMessage<CommandBody>)ProtocolUtil.BuildGoToShadeLevelCommand(20, 3, new TimeSpan(1, 2, 3));
        Assert.Equal("01:02:03", shade.Body.Command.ShadeLevelParameters!.FadeTime);
        var now = (LeapMessage<CommandBody>)ProtocolUtil.BuildGoToShadeLevelWithTiltCommand(20, null, 4);
        // This call carries no fade time, and FadeTime stays null instead of being formatted as
        // zero.
        Assert.Null(now.Body.Command.ShadeWithTiltLevelParameters!.FadeTime);
    }

    [Fact]
    public void AreaStatus_KeepsStoredFieldsThatAnUpdateLeavesOut_AndIgnoresOtherAreas()
    {
        // Accept is driven directly, so this test needs no processor and passes null!.
        var area = new AreaComponent(1, null!);
        AreaStatus? reported = null;
        area.AreaStatusChanged += (_, status) => reported = status;
        LeapMessage<AreaBody> Update(AreaStatus status) => new() { Body = new AreaBody { AreaStatus = status } };

        // The first update sets Level 50 and scene 1, the second omits Level and sets scene 2, and
        // the third is for area 2.
        area.Accept(Update(new AreaStatus { href = "/area/1/status", Level = 50, CurrentScene = new CurrentScene { href = "/scene/1" } }));
        area.Accept(Update(new AreaStatus { href = "/area/1/status", CurrentScene = new CurrentScene { href = "/scene/2" } }));
        area.Accept(Update(new AreaStatus { href = "/area/2/status", Level = 90 }));

        // Level 50 survives the second update that left it out, and area 2's Level 90 never
        // reaches this component's report.
        Assert.Equal((ushort)50, reported!.Level);
        Assert.Equal("/scene/2", reported.GetCurrentSceneHref());
    }
}
