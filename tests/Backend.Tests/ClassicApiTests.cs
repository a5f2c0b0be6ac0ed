/*
 * Exercises the Classic/Sms route, which takes short form or query field names, answers a bare
 * result code and writes a message file to the outgoing folder.
 */
using Xunit;

namespace Backend.Tests;

[Collection("sites")]
public class ClassicApiTests(Sites sites)
{
    [Fact]
    public async Task Get_maps_the_short_field_names_into_the_message_file()
    {
        // Field mapping traced by the assertions: to becomes TO after number normalisation
        // (0791234567 to +41791234567), or becomes OR, mt becomes TY, mm becomes MM, vi becomes SV
        // and ri becomes RI, while FR comes from the account and not from the request.
        Assert.Equal("0", await sites.Default.Get("Classic/Sms?ac=demo&pw=demo-pass&to=0791234567&ms=classic&or=Shop&mt=1&mm=3&vi=60&ri=2"));

        string[] lines = sites.Default.TakeOutgoing();
        Assert.Contains("TO:+41791234567", lines);
        Assert.Contains("FR:demo-charge", lines);
        Assert.Contains("OR:Shop", lines);
        Assert.Contains("TY:1", lines);
        Assert.Contains("MM:3", lines);
        Assert.Contains("SV:60", lines);
        Assert.Contains("RI:2", lines);
        // State 1 is logged for a successful send; the failing gateway test in the routing tests
        // logs 0.
        Assert.Contains("\"recipient\":\"+41791234567\",\"state\":1", sites.Default.Statistics);
    }

    [Fact]
    public async Task Post_with_an_api_key_takes_the_delivery_report_mask()
    {
        // The X-APIKEY header replaces ac and pw; re sets the delivery report mask that is written
        // as RE.
        var answer = await sites.Default.Request(HttpMethod.Post, "Classic/Sms", new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["to"] = "0791234567", ["ms"] = "classic post", ["re"] = "5", ["mm"] = "2", ["vi"] = "30",
        }), apiKey: "0123456789ABCDEF");

        Assert.Equal("0", answer.Body);
        string[] lines = sites.Default.TakeOutgoing();
        Assert.Contains("RE:5", lines);
        Assert.Contains("NT:1", lines);
        Assert.Contains("FR:demo-charge", lines);

        // A mask that is no number leaves the account's own (dlrRequest="2").
        await sites.Default.Request(HttpMethod.Post, "Classic/Sms", new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["to"] = "0791234567", ["ms"] = "classic post", ["re"] = "x", ["mm"] = "2", ["vi"] = "30",
        }), apiKey: "0123456789ABCDEF");
        Assert.Contains("RE:2", sites.Default.TakeOutgoing());
    }

    [Fact]
    public async Task A_wrong_password_answers_minus_two()
    {
        Assert.Equal("-2", await sites.Default.Post("Classic/Sms", ("ac", "demo"), ("pw", "wrong"), ("to", "0791234567"), ("ms", "x"), ("mt", "0")));
    }

    [Fact]
    public async Task Invalid_fields_answer_minus_four_with_the_errors()
    {
        // The recipient is missing and mm=12 is rejected, so the answer is -4 followed by the list
        // of validation errors.
        string answer = await sites.Default.Get("Classic/Sms?ac=demo&pw=demo-pass&ms=classic&mt=0&mm=12");
        Assert.StartsWith("-4 [", answer);
        Assert.Contains("The recipient field is required.", answer);
        Assert.Contains("maxMsgParts", answer);

        // Fewer than five fields leave no model to validate.
        Assert.StartsWith("-4 [", await sites.Default.Get("Classic/Sms?ac=demo&pw=demo-pass&to=0791234567&ms=few"));
        Assert.StartsWith("-4 [", await sites.Default.Post("Classic/Sms", ("ac", "demo"), ("pw", "demo-pass"), ("to", "0791234567"), ("ms", "few")));
        // None of the rejected requests may leave a message file behind.
        Assert.Empty(Directory.GetFiles(sites.Default.AppData("outgoing")));
    }
}
