/*
 * Starts the web client host as a separate Mono process on a free loopback port and waits for its
 * first line of output. It then requests the home page and the content root over HTTP, and kills
 * the process whatever the outcome.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

namespace CYVIVEX.Tests.WebClient
{
    public class StartTests
    {
        /// <summary>
        /// The start as the README gives it: the host serves the site's pages on 127.0.0.1; without the web service the
        /// content pages answer with the data provider's empty offline answer.
        /// </summary>
        [Fact]
        public async Task TheStartServesTheHomePageAndTheContentRoot()
        {
            // Port 0 lets the system pick a free port, and the listener is stopped at once so the
            // host can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string host = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../018_CYVIVEXWebClient/bin/CYVIVEX.WebClient.Host.exe"));
            var start = new ProcessStartInfo("mono", "\"" + host + "\" " + port) { UseShellExecute = false, RedirectStandardOutput = true };
            // MONO_IOMAP set to all lets Mono resolve file paths regardless of case and
            // separators.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var process = Process.Start(start))
            using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) })
            {
                try
                {
                    // Requests go out only after the host has written its banner line.
                    Assert.StartsWith("Web client", await process.StandardOutput.ReadLineAsync());
                    string home = await client.GetStringAsync($"http://127.0.0.1:{port}/");
                    Assert.Contains("CYVIVEX web client", home);

                    var root = await client.GetAsync($"http://127.0.0.1:{port}/CYVIVEXContentList/Root");
                    Assert.Equal(HttpStatusCode.OK, root.StatusCode);
                    // Without the web service, the content root lists no items.
                    Assert.DoesNotContain("<li>", await root.Content.ReadAsStringAsync());
                }
                finally
                {
                    // Runs even when an assertion fails, so the host does not outlive the test.
                    process.Kill();
                }
            }
        }
    }
}
