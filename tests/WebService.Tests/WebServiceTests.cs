/*
 * Runs the hosted CYVIVEX web services through a shared Hosting fixture with no database behind
 * them. It checks what each service answers over the SOAP and SOAP11 bindings and over REST:
 * version numbers, the database error text, empty or false results and error codes. It also parses
 * multipart upload bodies with MultipartParser. Finally it drives ArchonHandler against a local
 * HttpListener that refuses every request and counts the requests that arrive. xunit creates the
 * fixture once through IClassFixture and hands the same instance to every test in the class.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using CYVIVEX.Archon;
using CYVIVEX.Service;
using CYVIVEX.Service.DTO.V244;
using CYVIVEX.Service.Host;
using Xunit;

namespace CYVIVEX.Tests.WebService
{
    public class WebServiceTests : IClassFixture<Hosting>
    {
        /// <summary>
        /// This is the error text the tests expect wherever an operation needed the environment.
        /// SOAP returns it as it is, and REST returns it inside JSON string quotes.
        /// </summary>
        const string NoDatabase = "Cannot connect to the CYVIVEX database.";
        readonly Hosting hosting;

        public WebServiceTests(Hosting hosting)
        {
            this.hosting = hosting;
        }

        [Theory]
        [InlineData("SOAP")]
        [InlineData("SOAP11")]
        public void Each_service_answers_its_soap_bindings(string binding)
        {
            // GetVersion answers without a database: 480 for content and 250 for USAM. The same
            // numbers come back as REST text in the next test.
            Assert.Equal(480, hosting.Soap<IContentClient>(ServiceHosting.ContentService, binding).GetVersion());
            Assert.Equal(250, hosting.Soap<IUsamClient>(ServiceHosting.UsamService, binding).GetVersion());
            // The push service needs the environment for every operation; without the database it says so.
            Assert.Equal(NoDatabase, hosting.Soap<IPushClient>(ServiceHosting.PushService, binding).DebugInfo("token"));
            // Without the database there are no presets to take a version of.
            Assert.Equal(0, hosting.Soap<IPresetClient>(ServiceHosting.PresetService, binding).GetVersion());
        }

        [Fact]
        public void Each_service_answers_rest()
        {
            // REST answers are compared as raw body text, so a number arrives as "480" and a
            // string arrives with its quotes.
            Assert.Equal("480", hosting.Rest(ServiceHosting.ContentService, "GetVersion"));
            Assert.Equal("250", hosting.Rest(ServiceHosting.UsamService, "GetVersion"));
            Assert.Equal("\"" + NoDatabase + "\"", hosting.Rest(ServiceHosting.PushService, "DebugInfo/token"));
            Assert.Equal("0", hosting.Rest(ServiceHosting.PresetService, "GetVersion"));
        }

        [Fact]
        public void Web_contract_and_licence_key_registration_are_hosted()
        {
            // A metaclass that is no UID creates nothing; without the environment no key is registered.
            Assert.Equal("\"" + Guid.Empty + "\"", hosting.Rest(ServiceHosting.WebContentService, "WebCreateContent/MRO/PLANT/none/none/token/480"));
            Assert.Equal("false", hosting.Rest(ServiceHosting.UsamService, "register/secret"));
        }

        [Fact]
        public void Header_login_without_credentials_is_answered_with_invalid_input()
        {
            // No credentials are passed, so the service answers MSG_201_INVALID_INPUT and hands
            // out no token.
            var result = hosting.Soap<IUsamClient>(ServiceHosting.UsamService, "SOAP11").Authenticate_V223();

            Assert.Equal((int)MSGS.MSG_201_INVALID_INPUT, result.ErrorCode);
            Assert.Null(result.Token);
        }

        [Fact]
        public void Operations_that_need_the_environment_report_its_failure_as_error_codes()
        {
            // The tests below use one SOAP11 content client for two operations that fail at
            // different stages.
            var content = hosting.Soap<IContentClient>(ServiceHosting.ContentService, "SOAP11");

            // Initialization failed: the environment could not be created (no database).
            BCMetaDefinitions definitions = content.GetMetaDefinitionsV212("MRO", "PLANT", "token", "480");
            Assert.False(definitions.OK);
            // Meta definitions need the environment itself, so they report
            // InternalCustomizingError with the database text. Live values fail earlier, at the
            // application lookup, with ApplicationContext_NotFound and a message naming the
            // application.
            Assert.Equal((int)BroadcastErrorCodes.InternalCustomizingError, definitions.ErrorCode);
            Assert.Equal(NoDatabase, definitions.ErrorText);

            // Live values look the application up first (no environment, so none is found).
            BCLiveValues values = content.GetLiveValues("MRO", "PLANT", new PropertyKey[0], "token", "480");
            Assert.False(values.OK);
            Assert.Equal((int)BroadcastErrorCodes.ApplicationContext_NotFound, values.ErrorCode);
            Assert.Equal("Could not find Application=MRO", values.ErrorText);
        }

        /// <summary>
        /// The first body has two parts, and the file part is the one with a filename; its bytes
        /// are kept with the inner CRLF, and only the CRLF before the boundary is dropped. The
        /// second body has a single part without a filename, which is still returned. The third
        /// body has no boundary and gives null.
        /// </summary>
        [Theory]
        [InlineData("--XyZ\r\nContent-Disposition: form-data; name=\"note\"\r\n\r\nhello\r\n--XyZ\r\nContent-Disposition: form-data; name=\"file\"; filename=\"a.bin\"\r\nContent-Type: application/octet-stream\r\n\r\n\u0001\r\n\u0002\r\n--XyZ--\r\n", "\u0001\r\n\u0002")]
        [InlineData("--XyZ\r\nContent-Disposition: form-data; name=\"data\"\r\n\r\nonly part\r\n--XyZ--\r\n", "only part")]
        [InlineData("plain body, not multipart", null)]
        public void Upload_body_yields_the_file_part(string body, string expected)
        {
            var parser = new MultipartParser(new MemoryStream(Encoding.UTF8.GetBytes(body)));

            // When no part was found, the null FileContents is compared as null instead of being
            // decoded.
            Assert.Equal(expected, parser.FileContents == null ? null : Encoding.UTF8.GetString(parser.FileContents));
        }

        [Fact]
        public void Refused_licence_server_grants_no_licence()
        {
            // The licence server here refuses every request.
            var listener = new HttpListener();
            // The port is random, from 20000 to 29999, which lowers the chance of a clash with a
            // port in use. If the port is taken, Start throws and the test fails.
            int port = new Random().Next(20000, 30000);
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            int requests = 0;
            // This background thread answers every request with 403 and counts it. GetContext
            // blocks until a request comes; once the listener is stopped it throws, and the caught
            // exception ends the loop.
            var server = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = listener.GetContext();
                        // The count is increased on the server thread and read on the test thread,
                        // hence Interlocked.
                        Interlocked.Increment(ref requests);
                        context.Response.StatusCode = 403;
                        context.Response.Close();
                    }
                }
                catch (HttpListenerException) { }
                catch (ObjectDisposedException) { }
            }) { IsBackground = true };
            server.Start();
            try
            {
                var archon = new ArchonHandler("http://127.0.0.1:" + port, "usam-key");

                Assert.False(archon.TryPostSession("login", "device", out string license, out DateTime expires));
                Assert.Null(license);
                Assert.False(archon.TryGetSessionDetails("login", "device", out license, out expires));
                // On refusal, GetSyncThreshold falls back to DEFAUL_SYNC_THRESHOLD.
                Assert.Equal(ArchonHandler.DEFAUL_SYNC_THRESHOLD, archon.GetSyncThreshold());
                Assert.False(archon.RegisterUsamKey("usam-key", "secret"));
                // The four calls above together made four requests to the refusing server.
                Assert.Equal(4, requests);

                // Without a key nothing is asked and nothing granted.
                Assert.False(new ArchonHandler("http://127.0.0.1:" + port, null).TryPostSession("login", "device", out license, out expires));
                // The count is still 4, so the handler without a key sent no request.
                Assert.Equal(4, requests);
            }
            finally
            {
                // Stopping the listener makes the blocked GetContext throw, which ends the server
                // thread.
                listener.Stop();
            }
        }
    }
}
