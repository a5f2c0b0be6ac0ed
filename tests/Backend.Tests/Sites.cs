/*
 * Builds a private copy of the site per configuration under a temporary folder, starts them all
 * with start.sh, and gives tests an HTTP, SOAP and file view of each. Sites is created once for
 * the whole sites collection and test parallelism is off, so every test shares the same running
 * servers and must leave each outgoing folder empty, which TakeOutgoing does by deleting the file
 * it reads. Dispose stops the server process tree and removes the folder.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Http.Headers;
using System.Text;
using System.Xml.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Backend.Tests;

[CollectionDefinition("sites")]
public class SitesCollection : ICollectionFixture<Sites> { }

/// <summary>
/// Copies of the site (src/, as built), each with its own Web.config settings, served by start.sh
/// together with the stand-ins of stubs/.
/// </summary>
public sealed class Sites : IDisposable
{
    public readonly string RunDir = Directory.CreateTempSubdirectory("backend-tests-").FullName;
    public readonly Site Default, Sync, Els, Routing, RoutingSync, Flood, NoOverrides, NoUpstream;
    private readonly Process server;

    public Sites()
    {
        // Walks up from the test binaries to the first folder holding start.sh, which is taken as
        // the repository root.
        string repo = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(repo, "start.sh"))) repo = Path.GetDirectoryName(repo);

        // Each copy gets its own port, from 8181 to 8188, and only the listed settings differ from
        // the source Web.config.
        Site[] all =
        {
            Default = Copy(repo, "default", 8181),
            Sync = Copy(repo, "sync", 8182, ("FileMode", "False")),
            Els = Copy(repo, "els", 8183, ("UseElsMode", "True")),
            Routing = Copy(repo, "routing", 8184, ("UseWsRouting", "True")),
            RoutingSync = Copy(repo, "routingsync", 8185, ("UseWsRouting", "True"), ("FileMode", "False")),
            Flood = Copy(repo, "flood", 8186, ("EnableFloodProtection", "True"), ("DosProtectionStatisticWhiteList", "127.0.0.9")),
            NoOverrides = Copy(repo, "nooverrides", 8187, ("DisableUserOverrides", "True")),
            NoUpstream = Copy(repo, "noupstream", 8188, ("UmgMsgWs", "http://127.0.0.1:1/soap/IUmgMsgWs")),
        };
        var start = new ProcessStartInfo("bash") { Environment = { ["RUN_DIR"] = RunDir } };
        start.ArgumentList.Add(Path.Combine(repo, "start.sh"));
        // start.sh receives one root:port argument per site, and the run folder in RUN_DIR.
        foreach (Site site in all) start.ArgumentList.Add(site.Root + ":" + site.Port);
        server = Process.Start(start);
        // Blocks until every site answers its backend check, so no test runs against a site that
        // is still starting.
        foreach (Site site in all) site.WaitUntilServed();
    }

    private Site Copy(string repo, string name, int port, params (string Name, string Value)[] settings)
    {
        string root = Path.Combine(RunDir, name);
        string src = Path.Combine(repo, "src");
        foreach (string file in Directory.GetFiles(src, "*", SearchOption.AllDirectories))
        {
            string relative = Path.GetRelativePath(src, file);
            if (relative.StartsWith("obj/") || relative.StartsWith("App_Data/") && relative.Count(c => c == '/') > 1) continue;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(root, relative)));
            File.Copy(file, Path.Combine(root, relative));
        }
        // Outgoing and stats start empty, since their contents were not copied.
        Directory.CreateDirectory(Path.Combine(root, "App_Data", "outgoing"));
        Directory.CreateDirectory(Path.Combine(root, "App_Data", "stats"));

        string webConfig = Path.Combine(root, "Web.config");
        XDocument config = XDocument.Load(webConfig);
        foreach (var setting in settings)
        {
            // a setting's value, or the address of the client endpoint of that name
            XElement element = config.Descendants().Single(s => (string)s.Attribute("name") == setting.Name);
            if (element.Name == "endpoint") element.SetAttributeValue("address", setting.Value);
            else element.Element("value").Value = setting.Value;
        }
        config.Save(webConfig);
        return new Site(root, port);
    }

    /// <summary>The one record (a JSON line) of the upstream SOAP stand-in that holds the text.</summary>
    public string UpstreamRecordOf(string text) => File.ReadLines(Path.Combine(RunDir, "upstream.log")).Single(l => l.Contains(text));

    /// <summary>What the mail receiver got.</summary>
    public string Mail => File.ReadAllText(Path.Combine(RunDir, "mail.log"));

    public void Dispose()
    {
        // Kills the whole tree so that processes started by the script stop with it.
        server.Kill(entireProcessTree: true);
        server.WaitForExit();
        Directory.Delete(RunDir, true);
    }
}

public sealed class Site
{
    public const string Ns = "http://ns.example/sms/generic";
    public readonly string Root;
    public readonly int Port;
    private readonly HttpClient http;

    public Site(string root, int port)
    {
        Root = root;
        Port = port;
        http = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}/"), Timeout = TimeSpan.FromSeconds(120) };
    }

    public string AppData(string name) => Path.Combine(Root, "App_Data", name);

    public void WaitUntilServed()
    {
        var until = DateTime.Now.AddMinutes(4);
        while (true)
        {
            try
            {
                // .Result wraps connection failures in AggregateException; the filter swallows
                // them only until the deadline, after which they propagate. A non-success status
                // is retried too, until the check below throws TimeoutException.
                if (http.GetAsync("checkbackend.aspx").Result.IsSuccessStatusCode) return;
            }
            catch (AggregateException) when (DateTime.Now < until) { }
            if (DateTime.Now > until) throw new TimeoutException("site on port " + Port + " not served");
            Thread.Sleep(500);
        }
    }

    public async Task<(HttpStatusCode Status, string Body)> Request(HttpMethod method, string path, HttpContent content = null,
        string apiKey = null, string basicAuth = null, string forwardedFor = null)
    {
        var request = new HttpRequestMessage(method, path) { Content = content };
        if (apiKey != null) request.Headers.Add("X-APIKEY", apiKey);
        // Encodes the user:password pair as Basic credentials.
        if (basicAuth != null) request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(basicAuth)));
        // Lets the flood tests pose as different client addresses.
        if (forwardedFor != null) request.Headers.Add("X-Forwarded-For", forwardedFor);
        HttpResponseMessage response = await http.SendAsync(request);
        return (response.StatusCode, await response.Content.ReadAsStringAsync());
    }

    public async Task<string> Get(string path) => (await Request(HttpMethod.Get, path)).Body;

    public async Task<string> Post(string path, params (string Key, string Value)[] form) =>
        (await Request(HttpMethod.Post, path, new FormUrlEncodedContent(form.Select(f => new KeyValuePair<string, string>(f.Key, f.Value))))).Body;

    public Task<(HttpStatusCode Status, string Body)> PostJson(string path, string json, string apiKey = null, string basicAuth = null) =>
        Request(HttpMethod.Post, path, new StringContent(json, Encoding.UTF8, "application/json"), apiKey, basicAuth);

    /// <summary>Calls an operation of UmgWebservice.asmx over SOAP 1.1; answers the members of its response.</summary>
    public async Task<Dictionary<string, string>> Soap(string operation, string arguments)
    {
        string envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\">"
            + $"<soap:Body><{operation} xmlns=\"{Ns}\">{arguments}</{operation}></soap:Body></soap:Envelope>";
        var request = new HttpRequestMessage(HttpMethod.Post, "UmgWebservice.asmx") { Content = new StringContent(envelope, Encoding.UTF8, "text/xml") };
        // SOAP 1.1 needs the action quoted, formed from the namespace and the operation.
        request.Headers.Add("SOAPAction", $"\"{Ns}/{operation}\"");
        string answer = await (await http.SendAsync(request)).Content.ReadAsStringAsync();
        // Parse throws XmlException on an empty or non-XML answer, which the flood test expects;
        // the response element must appear exactly once, and its children map by local name to
        // their text.
        return XDocument.Parse(answer).Descendants(XName.Get(operation + "Response", Ns)).Single()
            .Elements().ToDictionary(e => e.Name.LocalName, e => e.Value);
    }

    /// <summary>The lines of the one message file in the outgoing folder, which is then removed.</summary>
    public string[] TakeOutgoing()
    {
        // Assert.Single fails unless exactly one file is queued, so a test that sends twice must
        // take the first file in between.
        string file = Assert.Single(Directory.GetFiles(AppData("outgoing")));
        string[] lines = File.ReadAllLines(file);
        File.Delete(file);
        return lines;
    }

    /// <summary>
    /// Joins the text of every daily statistics file in the folder.
    /// </summary>
    public string Statistics => string.Concat(Directory.GetFiles(AppData("stats")).Select(File.ReadAllText));

    public void WriteRoutingRules(string gateways) =>
        File.WriteAllText(AppData("routing.xml"), "<?xml version=\"1.0\" encoding=\"utf-8\"?><gateways>" + gateways + "</gateways>");
}
