/*
 * Checks flood protection: per client address, the eleventh request within the window gets an
 * empty answer, a white-listed address is never cut off, and SOAP calls are counted the same way.
 */
using System.Xml;
using Xunit;

namespace Backend.Tests;

[Collection("sites")]
public class FloodProtectionTests(Sites sites)
{
    private async Task<string> SendPageFrom(string address) =>
        (await sites.Flood.Request(HttpMethod.Get, "send.aspx", forwardedFor: address)).Body;

    [Fact]
    public async Task Requests_past_the_limit_get_no_answer_but_white_listed_addresses_do()
    {
        for (int i = 0; i < 10; i++) Assert.Equal("-5", await SendPageFrom("127.0.0.5"));
        Assert.Equal("", await SendPageFrom("127.0.0.5"));

        for (int i = 0; i < 12; i++) Assert.Equal("-5", await SendPageFrom("127.0.0.9"));

        // The SOAP service counts its own calls; from 127.0.0.1 (not white-listed here) too.
        for (int i = 0; i < 10; i++) await sites.Flood.Soap("CheckWebserviceState", "");
        // A blocked SOAP call returns no body, which makes Site.Soap fail to parse it.
        for (int i = 0; i < 5; i++) await Assert.ThrowsAsync<XmlException>(() => sites.Flood.Soap("CheckWebserviceState", ""));
    }
}
