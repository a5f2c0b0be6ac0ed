/*
 * Checks the diagnostic and helper pages: the backend check, the log dump, the help page and the
 * not-found page.
 */
using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Backend.Tests;

[Collection("sites")]
public class PageTests(Sites sites)
{
    [Fact]
    public async Task Checkbackend_reports_the_configuration()
    {
        // The check answers 203 by default; code sets the status, and a non-numeric code yields
        // 402 with a parsing error.
        Assert.Equal(((HttpStatusCode)203, "1:true:configuration ok"), await sites.Default.Request(HttpMethod.Get, "checkbackend.aspx"));
        Assert.Equal((HttpStatusCode.OK, "1:true:configuration ok"), await sites.Default.Request(HttpMethod.Get, "checkbackend.aspx?code=200"));
        Assert.Equal((HttpStatusCode.PaymentRequired, "0:false:Parsing exception"), await sites.Default.Request(HttpMethod.Get, "checkbackend.aspx?code=ok"));

        string accounts = sites.Default.AppData("accounts.xml");
        // Hiding the accounts file makes the check report it; finally puts it back because every
        // other test on this site needs it.
        File.Move(accounts, accounts + ".away");
        try
        {
            Assert.Equal((HttpStatusCode.PaymentRequired, "0:false:Config path not existing: App_Data/accounts.xml"),
                await sites.Default.Request(HttpMethod.Get, "checkbackend.aspx"));
        }
        finally
        {
            File.Move(accounts + ".away", accounts);
        }
    }

    [Fact]
    public async Task Dumpresult_shows_the_newest_log_lines_first()
    {
        await sites.Default.Get("send.aspx?ac=demo&pw=wrong&to=0791234567&ms=logged");
        string page = await sites.Default.Get("dumpresult.aspx");

        // Collects the log timestamps that precede a level marker so that their order can be
        // compared, newest first.
        var times = Regex.Matches(page, @"(\d{4}-\d\d-\d\d \d\d:\d\d:\d\d,\d{3}) \[").Select(m => DateTime.ParseExact(m.Groups[1].Value, "yyyy-MM-dd HH:mm:ss,fff", CultureInfo.InvariantCulture)).ToList();
        Assert.True(times.Count > 2);
        Assert.Equal(times.OrderByDescending(t => t), times);
        // The failed login above must appear in the dump with the normalised number.
        Assert.Contains("ERROR ws.velbeto.com.send - Message to: +41791234567 Error: InvalidLoginOrPassword", page);
    }

    [Fact]
    public async Task Help_page_is_linked_from_the_soap_service()
    {
        Assert.Contains("<a href='/help'>", await sites.Default.Get("UmgWebservice.asmx"));
        string help = await sites.Default.Get("help");
        Assert.Contains("<h2>/Rest/Sms</h2>", help);
        Assert.Contains("<h2>send.aspx</h2>", help);
    }

    [Fact]
    public async Task Unknown_urls_get_the_not_found_page()
    {
        // The catch-all route echoes the requested path and query.
        Assert.Contains("This url /no/such/page?x=1 is not valid", await sites.Default.Get("no/such/page?x=1"));
    }
}
