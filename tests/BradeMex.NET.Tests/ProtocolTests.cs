using BradeMex.NET.Bodies;
using BradeMex.NET.Helpers;
using BradeMex.NET.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BradeMex.NET.Tests;

public class ProtocolTests
{
    [Fact]
    public void LoginMessage_IsAnUpdateToLogin_WithTheApplicationContextAndCredentials()
    {
        var json = JObject.Parse(JsonConvert.SerializeObject(ProtocolUtil.BuildLoginMessage("admin", "secret")));

        Assert.Equal("UpdateRequest", (string?)json["CommuniqueType"]);
        Assert.Equal("/login", (string?)json["Header"]!["Url"]);
        Assert.Equal("OneLoginDefinition", (string?)json["Header"]!["MessageBodyType"]);
        var login = json["Body"]!["Login"]!;
        Assert.Equal("Application", (string?)login["ContextType"]);
        Assert.Equal("admin", (string?)login["LoginId"]);
        Assert.Equal("secret", (string?)login["Password"]);
    }

    private static LeapBaseMessage Decode(string bodyType, string body) =>
        JsonConvert.DeserializeObject<LeapBaseMessage>(
            $"{{\"CommuniqueType\":\"ReadResponse\",\"Header\":{{\"StatusCode\":\"200 OK\",\"MessageBodyType\":\"{bodyType}\"}},\"Body\":{body}}}")!;

    [Fact]
    public void Decoding_PicksTheBodyTypeThatTheHeaderNames()
    {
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

        var untyped = Decode("OneButtonDefinition", "{\"Button\":{}}");
        Assert.Equal(typeof(LeapBaseMessage), untyped.GetType());
        Assert.Equal("200 OK", untyped.Header.StatusCode);
    }
}
