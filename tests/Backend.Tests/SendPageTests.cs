/*
 * Tests send.aspx, which takes ac, pw, to, ms and an optional or by GET or POST, answers a result
 * code and queues a message file, or with file mode off hands the message to the upstream service.
 */
using Xunit;

namespace Backend.Tests;

[Collection("sites")]
public class SendPageTests(Sites sites)
{
    [Fact]
    public async Task Get_queues_the_message_file_and_logs_statistics()
    {
        // The encoded spaces in the number are dropped during normalisation.
        Assert.Equal("0", await sites.Default.Get("send.aspx?ac=demo&pw=demo-pass&to=079%20123%2045%2067&ms=Hi&or=Shop"));

        string[] lines = sites.Default.TakeOutgoing();
        Assert.Contains("TO:+41791234567", lines);
        Assert.Contains("FR:demo-charge", lines);
        Assert.Contains("OR:Shop", lines);
        // MB holds the text as UTF-16 hex: H is 0048 and i is 0069.
        Assert.Contains("MB:00480069", lines);
        Assert.Contains("MS:**", lines);
        string transaction = lines.Single(l => l.StartsWith("TR:")).Substring(3);
        // The statistics name the account by its display name and carry the file's TR value as
        // transactionId.
        Assert.Contains($"\"account\":\"Demo Customer\",\"recipient\":\"+41791234567\",\"state\":1,\"transactionId\":\"{transaction}\"", sites.Default.Statistics);
    }

    [Fact]
    public async Task Post_queues_the_message_file()
    {
        Assert.Equal("0", await sites.Default.Post("send.aspx", ("ac", "demo"), ("pw", "demo-pass"), ("to", "0041791234568"), ("ms", "posted")));
        Assert.Contains("TO:+41791234568", sites.Default.TakeOutgoing());
    }

    /// <summary>
    /// 00 becomes +, a leading single 0 gets +41, numbers starting 41 or 33 get a +, spaces are
    /// dropped, and a short number such as 1234567 is left as it is.
    /// </summary>
    [Theory]
    [InlineData("0041791234567", "+41791234567")]
    [InlineData("0791234567", "+41791234567")]
    [InlineData("41791234567", "+41791234567")]
    [InlineData("33612345678", "+33612345678")]
    [InlineData("+33 6 12 34 56 78", "+33612345678")]
    [InlineData("1234567", "1234567")]
    public async Task Destination_numbers_are_normalised(string to, string expected)
    {
        Assert.Equal("0", await sites.Default.Post("send.aspx", ("ac", "demo"), ("pw", "demo-pass"), ("to", to), ("ms", "number")));
        Assert.Contains("TO:" + expected, sites.Default.TakeOutgoing());
    }

    /// <summary>
    /// A missing or too short number gives -5, a missing text -3, and a missing or wrong password
    /// -2; none of them queues a file.
    /// </summary>
    [Theory]
    [InlineData("to=12345&ms=text&ac=demo&pw=demo-pass", "-5")]
    [InlineData("ms=text&ac=demo&pw=demo-pass", "-5")]
    [InlineData("to=0791234567&ac=demo&pw=demo-pass", "-3")]
    [InlineData("to=0791234567&ms=text&ac=demo", "-2")]
    [InlineData("to=0791234567&ms=text&ac=demo&pw=wrong", "-2")]
    public async Task Invalid_requests_answer_their_result_code(string query, string code)
    {
        Assert.Equal(code, await sites.Default.Get("send.aspx?" + query));
        Assert.Empty(Directory.GetFiles(sites.Default.AppData("outgoing")));
    }

    [Fact]
    public async Task Els_mode_checks_the_login_of_the_accounts_file()
    {
        Assert.Equal("0", await sites.Els.Get("send.aspx?ac=demo&pw=demo-pass&to=0791234567&ms=els"));
        string[] lines = sites.Els.TakeOutgoing();
        Assert.Contains("FR:demo-charge", lines);
        // ELS mode adds an SI line to the file.
        Assert.Contains("SI:sub-1001", lines);

        Assert.Equal("-2", await sites.Els.Get("send.aspx?ac=demo&pw=wrong&to=0791234567&ms=els"));
        Assert.Equal("-2", await sites.Els.Get("send.aspx?ac=nobody&pw=demo-pass&to=0791234567&ms=els"));
    }

    [Fact]
    public async Task Without_file_mode_the_upstream_service_gets_the_message()
    {
        string text = "sync " + Guid.NewGuid();
        Assert.Equal("0", await sites.Sync.Get("send.aspx?ac=demo&pw=demo-pass&to=0791234567&ms=" + Uri.EscapeDataString(text)));

        string record = sites.UpstreamRecordOf(text);
        Assert.Contains("\"destination\": \"+41791234567\", \"chargeTo\": \"demo-charge\"", record);
        Assert.Contains("\"username\": \"backend\"", record);
        // Nothing is queued locally when the upstream service took the message.
        Assert.Empty(Directory.GetFiles(sites.Sync.AppData("outgoing")));
    }
}
