/*
 * Exercises the backend's SOAP operations through a shared Sites fixture: each test sends an XML
 * body fragment to an operation and checks named fields of the parsed answer. Default covers the
 * file-queue path, where a sent message becomes a file read back with TakeOutgoing. NoUpstream
 * shows the failure answer without the upstream service. Sync shows the direct upstream path,
 * checked through UpstreamRecordOf.
 */
using Xunit;

namespace Backend.Tests;

/// <summary>
/// xUnit runs classes in one collection one at a time and gives them the same Sites instance, so
/// files left in a site's outgoing folder can affect later tests.
/// </summary>
[Collection("sites")]
public class SoapServiceTests(Sites sites)
{
    /// <summary>
    /// Valid credentials fragment, prepended to bodies of operations that need a login; the
    /// wrong-password bodies below are written out in full.
    /// </summary>
    private const string Login = "<Login>demo</Login><PasswordEnc>demo-pass</PasswordEnc>";

    [Fact]
    public async Task CheckWebserviceState_reports_online()
    {
        var answer = await sites.Default.Soap("CheckWebserviceState", "");
        Assert.Equal("OK: The service is online and running", answer["CheckWebserviceStateResult"]);
    }

    [Fact]
    public async Task TestWebserviceEcho_echoes_the_text()
    {
        var answer = await sites.Default.Soap("TestWebserviceEcho", "<TextToEcho>ping</TextToEcho>");
        Assert.Equal("ECHO: ping", answer["TestWebserviceEchoResult"]);
    }

    [Fact]
    public async Task EncryptText_answers_the_upstream_services_value()
    {
        var answer = await sites.Default.Soap("EncryptText", "<TextToEncrypt>hello</TextToEncrypt>");
        Assert.Equal("true", answer["EncryptTextResult"]);
        Assert.Equal("aGVsbG8=", answer["EncryptedText"]);

        answer = await sites.NoUpstream.Soap("EncryptText", "<TextToEncrypt>hello</TextToEncrypt>");
        Assert.Equal("false", answer["EncryptTextResult"]);
    }

    [Fact]
    public async Task CheckLogin_accepts_only_a_known_login()
    {
        Assert.Equal("OK: Login ok; Customer Name: Demo Customer", (await sites.Default.Soap("CheckLogin", Login))["CheckLoginResult"]);
        Assert.Equal("ERROR: Login failed: Unknown user or bad password",
            (await sites.Default.Soap("CheckLogin", "<Login>demo</Login><PasswordEnc>wrong</PasswordEnc>"))["CheckLoginResult"]);
    }

    [Fact]
    public async Task SendSms_queues_the_message_file()
    {
        // The local number 0791234567 is expected in the file as TO:+41791234567, so the leading 0
        // becomes +41.
        var answer = await sites.Default.Soap("SendSms", Login + "<Destination>0791234567</Destination><MessageText>soap</MessageText>");
        Assert.Equal("rsMessageSentOk", answer["SendSmsResult"]);
        string[] lines = sites.Default.TakeOutgoing();
        Assert.Contains("TO:+41791234567", lines);
        Assert.Contains("FR:demo-charge", lines);

        answer = await sites.Default.Soap("SendSms", "<Login>demo</Login><PasswordEnc>wrong</PasswordEnc><Destination>0791234567</Destination><MessageText>soap</MessageText>");
        Assert.Equal("rsInvalidLoginOrPassword", answer["SendSmsResult"]);
        // A too-short destination such as 07912 is refused before anything is queued.
        answer = await sites.Default.Soap("SendSms", Login + "<Destination>07912</Destination><MessageText>soap</MessageText>");
        Assert.Equal("rsInvalidDestination", answer["SendSmsResult"]);
    }

    [Fact]
    public async Task SendSmsEnhanced_queues_a_priority_message_file()
    {
        var answer = await sites.Default.Soap("SendSmsEnhanced", Login + "<Destination>0791234567</Destination><MessageText>enhanced</MessageText>"
            + "<SmsOriginator>Shop</SmsOriginator><CopyMessageMailTo /><DeliveryInformationMailTo>dlr@localhost</DeliveryInformationMailTo>"
            + "<FlashSms>true</FlashSms><DeliveryDetail>ddDN</DeliveryDetail>");
        Assert.Equal("rsMessageSentOk", answer["SendSmsEnhancedResult"]);
        // Assert.Single needs exactly one queued file here, and its .pri extension separates this
        // variant from plain SendSms.
        Assert.EndsWith(".pri", Assert.Single(Directory.GetFiles(sites.Default.AppData("outgoing"))));
        string[] lines = sites.Default.TakeOutgoing();
        Assert.Contains("TO:+41791234567", lines);
        Assert.Contains("NA:dlr@localhost", lines);
        Assert.Contains("RE:1", lines);
        Assert.Contains("OR:Shop", lines);
    }

    [Fact]
    public async Task SendSms_without_file_mode_goes_to_the_upstream_service()
    {
        // The Guid makes the text unique, so UpstreamRecordOf finds this test's record and not one
        // from an earlier run.
        string text = "soap sync " + Guid.NewGuid();
        var answer = await sites.Sync.Soap("SendSms", Login + $"<Destination>0791234567</Destination><MessageText>{text}</MessageText>");
        Assert.Equal("rsMessageSentOk", answer["SendSmsResult"]);
        Assert.Contains("\"destination\": \"+41791234567\"", sites.UpstreamRecordOf(text));
    }
}
