/*
 * Drives the web client over HTTP the way a browser does. HostedSite builds a temporary site
 * folder from the built web client, swaps the appSettings of its Web.config for the test's own,
 * starts the site as a separate process on a free loopback port, and owns a ServiceSide for the
 * site to talk to. Browser keeps the cookies and the last page; Submit finds a form by its button
 * and sends it as a browser would. Each test class gets its own HostedSite fixture, so the tests
 * of BrowserTests share one service side whose Calls, Updates and Uploads pile up across tests.
 * RefusedCommitTests gets a site of its own because it stops its service side.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;
using CYVIVEX.Service;
using Xunit;
using static CYVIVEX.Tests.WebClient.ServiceSide;

namespace CYVIVEX.Tests.WebClient
{
    /// <summary>
    /// The web client's start (README) serving the site with the test's settings, which point at the service side: a
    /// folder linking the site's bin/ and Views/, with its Global.asax and its Web.config holding the test's appSettings.
    /// </summary>
    public sealed class HostedSite : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so the service side is already
        /// listening before the site process starts.
        /// </summary>
        public readonly ServiceSide Server = new ServiceSide();
        public readonly string Address;
        /// <summary>
        /// A fresh folder for each site, so sites of different fixtures never share files; Dispose
        /// removes it.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), "webclient-" + Guid.NewGuid().ToString("N"));
        readonly Process host;

        public HostedSite()
        {
            // The web client's project folder is reached by going five levels up from the test's
            // output directory.
            string site = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../018_CYVIVEXWebClient"));
            Directory.CreateDirectory(root);
            // Symbolic links instead of copies; waiting for each ln to exit makes sure both links
            // exist before the host starts.
            foreach (var folder in new[] { "bin", "Views" })
                Process.Start("ln", $"-s \"{Path.Combine(site, folder)}\" \"{Path.Combine(root, folder)}\"").WaitForExit();
            File.Copy(Path.Combine(site, "Global.asax"), Path.Combine(root, "Global.asax"));
            var config = XDocument.Load(Path.Combine(site, "Web.config"));
            var settings = ConfigurationManager.AppSettings;
            // Every key of the test's own appSettings replaces the site's settings, so the site
            // reads the same service port and paths that ServiceSide reads when it opens its
            // endpoints.
            config.Root.Element("appSettings").ReplaceNodes(settings.AllKeys.Select(k => new XElement("add", new XAttribute("key", k), new XAttribute("value", settings[k]))));
            config.Save(Path.Combine(root, "Web.config"));

            // Listening on port 0 lets the system pick a free port; the listener is stopped at
            // once so the host can bind that port itself.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The host runs under Mono with the port as its argument; its output is redirected so
            // the constructor can read from it.
            var start = new ProcessStartInfo("mono", $"\"{root}/bin/CYVIVEX.WebClient.Host.exe\" {port}") { UseShellExecute = false, RedirectStandardOutput = true };
            // MONO_IOMAP=all makes Mono match file paths regardless of case.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            host = Process.Start(start);
            // Blocks until the host writes its first line, so Address is only handed out once the
            // host has produced output.
            host.StandardOutput.ReadLine();
            Address = $"http://127.0.0.1:{port}/";
        }

        public void Dispose()
        {
            // The host is killed before the service side closes, so the site does not go on
            // calling a stopped service.
            host.Kill();
            Server.Dispose();
            // rm does not follow the links into the site.
            Process.Start("rm", $"-r \"{root}\"").WaitForExit();
        }
    }

    /// <summary>
    /// A browser session on the site: its cookies, redirects followed, and the forms of the last page sent as a browser
    /// sends them (the form holding the pressed button, to the button's formaction if it has one; a GET form as a query).
    /// </summary>
    sealed class Browser
    {
        /// <summary>
        /// One client with one cookie container keeps the sign-in cookie across every Get and
        /// Submit of this browser.
        /// </summary>
        readonly HttpClient client;

        public Browser(string address)
        {
            client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(address), Timeout = TimeSpan.FromSeconds(120) };
        }

        /// <summary>
        /// The body of the last response, set by Read whatever the status; Submit looks for its
        /// forms here.
        /// </summary>
        public string Page { get; private set; }

        public async Task<string> Get(string path) => await Read(client.GetAsync(path));

        public async Task<string> Submit(string button, params (string Name, object Value)[] values)
        {
            // Takes the first form that has an action and a submit input whose value is the
            // button's text; the form's body is matched across lines and up to the first closing
            // tag.
            var form = Regex.Matches(Page, "<form[^>]*action=\"([^\"]*)\"[^>]*>(.*?)</form>", RegexOptions.Singleline).Cast<Match>()
                .First(f => Regex.IsMatch(f.Groups[2].Value, $"type=\"submit\"[^>]*value=\"{button}\""));
            var fields = new List<(string Name, object Value)>();
            string action = form.Groups[1].Value;
            // Each input counts unless it is a submit or file input; of those, only the pressed
            // button is sent, as name=button text, and its formaction (if present) replaces the
            // form's action.
            foreach (Match input in Regex.Matches(form.Groups[2].Value, "<input([^>]*)>"))
            {
                // A missing attribute gives "" because a failed match's group is empty; the
                // leading space in the pattern keeps "name" from matching inside an attribute such
                // as "data-name".
                string Attribute(string name) => WebUtility.HtmlDecode(Regex.Match(input.Groups[1].Value, $" {name}=\"([^\"]*)\"").Groups[1].Value);
                if (Attribute("type") != "submit" && Attribute("type") != "file")
                    fields.Add((Attribute("name"), Attribute("value")));
                else if (Attribute("value") == button)
                {
                    fields.Add((Attribute("name"), button));
                    action = Attribute("formaction") != "" ? Attribute("formaction") : action;
                }
            }
            // Inputs without a name are dropped, and every value the caller gives replaces the
            // page's field of the same name. For example, a page field EditModels[0].Value="P-1"
            // plus a caller value "P-2" for that name sends only "P-2".
            fields = fields.Where(f => f.Name != "" && !values.Any(v => v.Name == f.Name)).Concat(values).ToList();
            HttpContent content = new FormUrlEncodedContent(fields.Select(f => new KeyValuePair<string, string>(f.Name, f.Value.ToString())));
            // Only the opening tag, up to its first '>', is searched for method="get"; such a form
            // is sent as a query string built from the same url-encoded fields.
            if (form.Value.Substring(0, form.Value.IndexOf('>')).Contains("method=\"get\""))
                return await Get(WebUtility.HtmlDecode(action) + "?" + await content.ReadAsStringAsync());
            // Any mention of multipart/form-data in the form makes the body multipart: byte[]
            // values become file parts named drawing.pdf and all other values string parts.
            if (form.Value.Contains("multipart/form-data"))
            {
                var parts = new MultipartFormDataContent();
                foreach (var f in fields)
                    if (f.Value is byte[] file) parts.Add(new ByteArrayContent(file), $"\"{f.Name}\"", "\"drawing.pdf\"");
                    else parts.Add(new StringContent(f.Value.ToString()), $"\"{f.Name}\"");
                content = parts;
            }
            return await Read(client.PostAsync(WebUtility.HtmlDecode(action), content));
        }

        /// <summary>
        /// The page is stored before the status check, so a failing request's body appears as the
        /// assertion message and stays readable in Page.
        /// </summary>
        async Task<string> Read(Task<HttpResponseMessage> request)
        {
            var response = await request;
            Page = await response.Content.ReadAsStringAsync();
            Assert.True(response.IsSuccessStatusCode, Page);
            return Page;
        }
    }

    public class BrowserTests : IClassFixture<HostedSite>
    {
        readonly HostedSite site;

        public BrowserTests(HostedSite site)
        {
            this.site = site;
        }

        /// <summary>
        /// The static overload lets RefusedCommitTests sign in on its own site.
        /// </summary>
        async Task<Browser> SignIn(string password) => await SignIn(site, password);

        internal static async Task<Browser> SignIn(HostedSite site, string password)
        {
            var browser = new Browser(site.Address);
            await browser.Get("");
            // The Login link's href is taken without its leading slash, so it resolves against the
            // client's base address.
            await browser.Get(Regex.Match(browser.Page, "href=\"/([^\"]*)\">Login<").Groups[1].Value);
            await browser.Submit("Login", ("login", "anna"), ("password", password));
            return browser;
        }

        /// <summary>The field of the property list's form that holds the value of the property.</summary>
        internal static string Value(string page, string property) => Regex.Match(page, $"name=\"(EditModels\\[\\d+\\])\\.ID\" value=\"{property}\"").Groups[1].Value + ".Value";

        [Fact]
        public async Task ALoginWithAWrongPasswordShowsTheAnswerAndTheRightOneListsTheRoot()
        {
            // A wrong password gives error code 3 from the service side, which the page shows as
            // the login answer.
            var browser = await SignIn("wrong");
            Assert.Contains("Login failed: Failed, error code 3", browser.Page);

            // The same browser sends the login form that the failed attempt left on its page.
            await browser.Submit("Login", ("login", "anna"), ("password", Password));
            Assert.Contains(">P-1</a>", browser.Page);
            Assert.Contains(">Manual</a>", browser.Page);
        }

        [Fact]
        public async Task ANewFileDocumentIsCreatedWithItsFile()
        {
            var browser = await SignIn(Password);
            await browser.Get("CYVIVEXContentList/Index?uid=" + PumpId);
            // Create with the manual's class opens the form of a new child of the pump.
            await browser.Submit("Create", ("ContentList.NewChildMetaDefinition", ManualClass));
            byte[] file = { 37, 80, 68, 70, 45, 49 };
            // The byte[] value makes Submit send the form as multipart, with the file next to the
            // name and the file type.
            await browser.Submit("Save", (Value(browser.Page, "Name"), "Drawing"), (Value(browser.Page, "FILETYPE"), "*.pdf"), ("file", file));
            CreatedUnderThePumpWith(file);
        }

        [Fact]
        public async Task AnUploadedFileBecomesADocumentWithTheFile()
        {
            var browser = await SignIn(Password);
            await browser.Get("CYVIVEXContentList/Index?uid=" + PumpId);
            byte[] file = { 37, 80, 68, 70, 45, 50 };
            // The pump's upload form is sent with a file and a description, with no class chosen.
            await browser.Submit("Upload", ("file", file), ("description", "Plan"));
            CreatedUnderThePumpWith(file);
        }

        /// <summary>
        /// Passes only if some upload carries these exact bytes and its document was logged as
        /// created under the pump. Contents is locked because the service side's calls run on other
        /// threads and it guards Uploads with that same lock.
        /// </summary>
        void CreatedUnderThePumpWith(byte[] file)
        {
            lock (site.Server.Contents)
                Assert.Contains(site.Server.Uploads, u => u.Value.SequenceEqual(file) && site.Server.Calls.Contains("create:" + u.Key + " under " + PumpId));
        }

        [Fact]
        public async Task DeleteOnAnItemsPageDeletesItAtTheServiceAndShowsItsParent()
        {
            var browser = await SignIn(Password);
            await browser.Get("CYVIVEXContentList/Index?uid=" + PumpId);
            // The gasket is reached from the pump's page, so after the delete the browser shows
            // the pump, the gasket's parent.
            await browser.Get("CYVIVEXContentList/Index?uid=" + GasketId);
            await browser.Submit("Delete");

            Assert.Contains("<h1>P-1</h1>", browser.Page);
            // The deletion's update is waited for with a timeout, not checked at once.
            await ControllerTests.WaitFor(() => site.Server.Calls.Contains("update:" + GasketId + " deleted"));
        }

        [Fact]
        public async Task CancelOnTheDynamicFormCommitsNothing()
        {
            var browser = await SignIn(Password);
            await browser.Get("CYVIVEXContentList/DynamicIndex?uid=" + PumpId);
            // Counts the updates before the cancel; a changed name is posted with Cancel, and
            // still no update may follow.
            int updates = site.Server.CallsOf("update:").Length;

            await browser.Submit("Cancel", (Value(browser.Page, "Name"), "P-2"));
            Assert.Equal(updates, site.Server.CallsOf("update:").Length);
        }

        [Fact]
        public async Task AnOpenTaskLinksFinishWhichFinishesTheTaskAtTheService()
        {
            var browser = await SignIn(Password);
            await browser.Get("CYVIVEXContentList/Index?uid=" + PumpId);
            // Follows the Finish link that the pump's page gives the open task, whose query starts
            // with the task's UID.
            await browser.Get(Regex.Match(browser.Page, $"href=\"/(CYVIVEXContentList/TaskFinish\\?uid={TaskId}[^\"]*)\">Finish<").Groups[1].Value);
            await browser.Submit("Save", (Value(browser.Page, "VALUE"), "done"));

            CyvivexContent task;
            // Updates holds the last shipment of each object; the task's answer must carry the
            // posted value and a validation timestamp.
            lock (site.Server.Contents) task = site.Server.Updates[TaskId];
            var answer = task.PropertyValues.OfType<TypePropertyValue<string>>().Single(p => p.MetaPropertyID == AnswerId);
            Assert.Equal("done", answer.Value);
            Assert.NotNull(answer.ValidationTS);
            Assert.Contains("TaskReOpen?uid=" + TaskId, browser.Page);
        }

        [Fact]
        public async Task AReportedValueReachesTheService()
        {
            var browser = await SignIn(Password);
            await browser.Get("CYVIVEXContentList/Index?uid=" + PumpId);
            // The painting reports its progress; its property has the unit %, which is why the
            // page shows "50 %".
            await browser.Submit("Report", ("reportedValue", 50));

            CyvivexContent painting;
            lock (site.Server.Contents) painting = site.Server.Updates[PaintingId];
            Assert.Equal(50, painting.PropertyValues.OfType<TypePropertyValue<double?>>().Single(p => p.MetaPropertyID == ProgressId).Value);
            Assert.Contains("50 %", browser.Page);
        }

        [Fact]
        public async Task ShowDocumentOnAnItemAnswersItsDocument()
        {
            var browser = await SignIn(Password);
            await browser.Get("CYVIVEXContentList/Index?uid=" + PumpId);
            // The link's response body is compared byte for byte with the file the service side
            // serves for the manual.
            string document = await browser.Get(Regex.Match(browser.Page, "href=\"/(CYVIVEXContentList/ShowDocument[^\"]*)\">Show document<").Groups[1].Value);
            Assert.Equal(ManualFile, Encoding.ASCII.GetBytes(document));
        }

        [Fact]
        public async Task TheFilterFormNarrowsTheList()
        {
            var browser = await SignIn(Password);
            await browser.Get("CYVIVEXContentList/Index?uid=" + PumpId);
            // "Se" keeps Seal and leaves out Gasket, both children of the pump.
            await browser.Submit("Filter", ("filterText", "Se"));
            Assert.Contains(">Seal</a>", browser.Page);
            Assert.DoesNotContain(">Gasket</a>", browser.Page);
        }

        [Fact]
        public async Task AMarkerSearchFindsTheObjectCarryingTheIDMarkerOnly()
        {
            var browser = await SignIn(Password);
            await browser.Get("CYVIVEXContentList/Index?uid=" + PumpId);
            // Both the tag and the valve carry 42, the tag as ID marker and the valve as AR
            // marker; only the tag's page may open.
            await browser.Submit("Search", ("criterion", "42"));
            Assert.Contains("<h1>T-42</h1>", browser.Page);
            Assert.DoesNotContain("V-42", browser.Page);
        }
    }

    /// <summary>On a site of its own: the test stops the service side.</summary>
    public class RefusedCommitTests : IClassFixture<HostedSite>
    {
        readonly HostedSite site;

        public RefusedCommitTests(HostedSite site)
        {
            this.site = site;
        }

        [Fact]
        public async Task SaveOnTheDynamicFormOfACommitTheServiceSideRefusesShowsTheFormAgain()
        {
            var browser = await BrowserTests.SignIn(site, Password);
            await browser.Get("CYVIVEXContentList/Index?uid=" + PumpId);
            // The seal's dynamic form is opened while the service side still runs, so the form is
            // on the page before the service stops.
            await browser.Get("CYVIVEXContentList/DynamicIndex?uid=" + SealId);
            // Stopped, the service side refuses the commit's connection.
            site.Server.Dispose();
            await browser.Submit("Save", (BrowserTests.Value(browser.Page, "Name"), "Seal (worn)"));
            // The page is the property list's Save form again, still holding the posted value
            // instead of a redirect.
            Assert.Contains("action=\"/CYVIVEXPropertyList/Save\"", browser.Page);
            Assert.Contains("value=\"Seal (worn)\"", browser.Page);
        }
    }
}
