/*
 * Checks gateway routing by recipient prefix: a matching smtp rule mails the message, a matching
 * ws rule sends it to that rule's SOAP endpoint, unmatched numbers use the default upstream, and
 * CheckRouting reports the first match. Each test rewrites the routing rules file of its site
 * before sending.
 */
using System.Net;
using Xunit;

namespace Backend.Tests;

[Collection("sites")]
public class RoutingTests(Sites sites)
{
    private const string Upstream = "type=\"ws\" ws_url=\"http://127.0.0.1:8091\" ws_login=\"routed\" ws_password=\"routed-pass\"";
    private const string Mail = "type=\"smtp\" smtp_smart_host=\"127.0.0.1\" smtp_smart_Port=\"8025\" smtp_mailfrom=\"sms@localhost\" smtp_destination=\"forward@localhost\"";

    /// <summary>
    /// Builds one gateway element; match holds a number prefix that is compared with the normalised
    /// recipient.
    /// </summary>
    private static string Rule(string name, string attributes, string match) => $"<gateway name=\"{name}\" {attributes}><match>{match}</match></gateway>";

    [Fact]
    public async Task A_matching_smtp_rule_mails_the_message()
    {
        sites.Routing.WriteRoutingRules(Rule("mail", Mail, "+4178"));
        string text = "mailed" + Guid.NewGuid().ToString("N");

        var answer = await sites.Routing.PostJson("Rest/Sms", $"{{\"recipient\":\"0781234567\",\"msg\":\"{text}\"}}", "0123456789abcdef");

        Assert.Equal(HttpStatusCode.OK, answer.Status);
        Assert.Contains("Subject: FORWARD SMS: +41781234567", sites.Mail);
        Assert.Contains(text, sites.Mail);
        // A routed message leaves no file in the outgoing folder even though this site is in file
        // mode.
        Assert.Empty(Directory.GetFiles(sites.Routing.AppData("outgoing")));
    }

    [Fact]
    public async Task Without_file_mode_a_ws_rule_sends_to_its_gateway_and_an_smtp_rule_mails()
    {
        sites.RoutingSync.WriteRoutingRules(Rule("upstream", Upstream, "+4179")
            + Rule("mail", Mail + " smtp_subject=\"SMS to [msisdn]\"", "+4178"));
        string text = "routed" + Guid.NewGuid().ToString("N");

        Assert.Equal("0", await sites.RoutingSync.Get("send.aspx?ac=demo&pw=demo-pass&to=0791234567&ms=" + text));
        Assert.Contains("\"username\": \"routed\"", sites.UpstreamRecordOf(text));

        Assert.Equal("0", await sites.RoutingSync.Get("send.aspx?ac=demo&pw=demo-pass&to=0781234567&ms=" + text + "mail"));
        Assert.Contains("Subject: SMS to +41781234567", sites.Mail);
        Assert.Contains(text + "mail", sites.Mail);

        // +4176 matches neither rule, so the default upstream login backend is used.
        Assert.Equal("0", await sites.RoutingSync.Get("send.aspx?ac=demo&pw=demo-pass&to=0761234567&ms=" + text + "default"));
        Assert.Contains("\"username\": \"backend\"", sites.UpstreamRecordOf(text + "default"));
    }

    [Fact]
    public async Task A_failing_mail_gateway_answers_a_service_error()
    {
        // Port 1 accepts no mail, so the send fails with -1 and the statistics record state 0.
        sites.Routing.WriteRoutingRules(Rule("closed", Mail.Replace("8025", "1"), "+4177"));

        Assert.Equal("-1", await sites.Routing.Get("send.aspx?ac=demo&pw=demo-pass&to=0771234567&ms=lost"));
        Assert.Contains("\"recipient\":\"+41771234567\",\"state\":0", sites.Routing.Statistics);
    }

    /// <summary>
    /// The first rule whose prefix matches wins even when a later one is longer, * matches any
    /// number, no match falls back to the default, and a gateway without a name or an unclosed
    /// element makes the file invalid.
    /// </summary>
    [Theory]
    [InlineData("<gateway name=\"first\" type=\"ws\"><match>+417</match></gateway><gateway name=\"second\" type=\"ws\"><match>+4179</match></gateway>", "Check routing function ok: Match: first")]
    [InlineData("<gateway name=\"france\" type=\"ws\"><match>+33</match></gateway><gateway name=\"any\" type=\"smtp\"><match>*</match></gateway>", "Check routing function ok: Match: any")]
    [InlineData("<gateway name=\"france\" type=\"ws\"><match>+33</match></gateway>", "Check routing function ok: No match: Default config used")]
    [InlineData("<gateway type=\"ws\"><match>+41</match></gateway>", "Check routing error: Invalid config file")]
    [InlineData("<gateway name=\"open\" type=\"ws\"><match>+41</match>", "Check routing error: Invalid config file")]
    public async Task CheckRouting_finds_the_first_matching_rule(string gateways, string expected)
    {
        sites.Routing.WriteRoutingRules(gateways);
        Assert.Equal(expected, (await sites.Routing.Soap("CheckRouting", "<target>0791234567</target>"))["CheckRoutingResult"]);
    }
}
