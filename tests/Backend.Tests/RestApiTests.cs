/*
 * Drives Rest/Sms with JSON bodies: authentication by API key, by Basic credentials or by fields
 * in the body, the 402 and 400 error bodies, and how request options become lines of the message
 * file.
 */
using System.Net;
using Xunit;

namespace Backend.Tests;

[Collection("sites")]
public class RestApiTests(Sites sites)
{
    /// <summary>
    /// Left without its closing brace so that each case can append more members before closing it.
    /// </summary>
    private const string Message = "{\"recipient\":\"0791234567\",\"msg\":\"rest\"";

    [Fact]
    public async Task Each_way_of_authenticating_sends_the_message()
    {
        foreach (var (json, apiKey, basicAuth) in new (string, string, string)[]
        {
            (Message + "}", "0123456789abcdef", null),
            (Message + "}", null, "demo:demo-pass"),
            (Message + ",\"account\":\"demo\",\"password\":\"demo-pass\"}", null, null),
        })
        {
            // The key here is in lower case while the Classic tests send it in upper case; both
            // are accepted.
            var answer = await sites.Default.PostJson("Rest/Sms", json, apiKey, basicAuth);

            Assert.Equal(HttpStatusCode.OK, answer.Status);
            Assert.Contains("\"statusCode\":200,\"statusDetails\":\"\",\"statusMessage\":\"SENT OK\"", answer.Body);
            // The transaction id is the value of the body's first member: splitting on quotes
            // gives {, the name, the colon, and then the value at index 3.
            string transaction = answer.Body.Split('"')[3];
            Assert.True(File.Exists(Path.Combine(sites.Default.AppData("outgoing"), "asweb" + transaction + ".txt")));
            string[] lines = sites.Default.TakeOutgoing();
            Assert.Contains("FR:demo-charge", lines);
            Assert.Contains("TO:+41791234567", lines);
            Assert.Contains($"\"transactionId\":\"{transaction}\"", sites.Default.Statistics);
        }
    }

    [Fact]
    public async Task Unknown_credentials_answer_402()
    {
        // Covers a bad key, a wrong password by either route and no credentials at all; all four
        // get the same 402 body.
        foreach (var (json, apiKey, basicAuth) in new (string, string, string)[]
        {
            (Message + "}", "not-a-key", null),
            (Message + "}", null, "demo:wrong"),
            (Message + ",\"account\":\"demo\",\"password\":\"wrong\"}", null, null),
            (Message + "}", null, null),
        })
        {
            var answer = await sites.Default.PostJson("Rest/Sms", json, apiKey, basicAuth);
            Assert.Equal(HttpStatusCode.PaymentRequired, answer.Status);
            Assert.Equal("{\"errorCode\":402,\"errorMessage\":\"UNAUTHORIZED\",\"errorDetails\":\"Invalid User, apikey or account\"}", answer.Body);
        }
        // No case may queue a message.
        Assert.Empty(Directory.GetFiles(sites.Default.AppData("outgoing")));
    }

    [Fact]
    public async Task Invalid_fields_answer_400_with_the_errors()
    {
        // A too short recipient, an empty msg and a validity of 0 are each reported.
        var answer = await sites.Default.PostJson("Rest/Sms", "{\"recipient\":\"079\",\"msg\":\"\",\"validity\":0}", "0123456789abcdef");
        Assert.Equal(HttpStatusCode.BadRequest, answer.Status);
        Assert.Contains("recipient", answer.Body);
        Assert.Contains("The msg field is required.", answer.Body);
        Assert.Contains("validity", answer.Body);
    }

    [Fact]
    public async Task Message_options_are_written_to_the_message_file()
    {
        // Mapping traced by the assertions: smsorig to OR, maxMsgParts to MM, validity to SV,
        // replaceId to RI, unicode to FU, msgType to TY, dlrMask to RE, smsreply to RP and
        // smsreplypool to PO.
        var answer = await sites.Default.PostJson("Rest/Sms", Message + ",\"smsorig\":\"Shop\",\"maxMsgParts\":4,\"validity\":90,"
            + "\"replaceId\":3,\"unicode\":1,\"msgType\":1,\"dlrMask\":6,\"smsreply\":1,\"smsreplypool\":2}", "0123456789abcdef");
        Assert.Equal(HttpStatusCode.OK, answer.Status);
        string[] lines = sites.Default.TakeOutgoing();
        foreach (string line in new[] { "OR:Shop", "MM:4", "SV:90", "RI:3", "FU:1", "TY:1", "RE:6", "RP:1", "PO:2" })
            Assert.Contains(line, lines);

        // msgType 2 is written as TY:0 with FU:1, the same unicode flag that the explicit option
        // gives.
        await sites.Default.PostJson("Rest/Sms", Message + ",\"msgType\":2}", "0123456789abcdef");
        lines = sites.Default.TakeOutgoing();
        Assert.Contains("FU:1", lines);
        Assert.Contains("TY:0", lines);
    }

    [Fact]
    public async Task With_user_overrides_disabled_the_account_options_stay()
    {
        var answer = await sites.NoOverrides.PostJson("Rest/Sms", Message + ",\"maxMsgParts\":4,\"dlrMask\":6}", "0123456789abcdef");
        Assert.Equal(HttpStatusCode.OK, answer.Status);
        string[] lines = sites.NoOverrides.TakeOutgoing();
        // RE:2 is the account's own mask, and no MM line is written at all.
        Assert.Contains("RE:2", lines);
        Assert.DoesNotContain(lines, l => l.StartsWith("MM:"));
    }
}
