/*
 * Integration tests that send requests through LicenseClient.PostRequest to a VendorServer.Server
 * on a loopback port. xUnit creates a class instance for each test, so each test gets its own
 * server and support log, and Dispose removes both afterwards. The server is told that the latest
 * revision is App_Revision + 1, which the update test relies on. Requests are built as the app
 * builds them, from ApiBase plus an endpoint, with the server's address as the third argument.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using ObsaTra.Models;
using Xunit;

namespace ObsaTra.Tests
{
    /// <summary>
    /// LicenseClient.PostRequest against the in-process stand-in vendor server, called exactly as
    /// the app calls it (ApiBase + endpoint, server base address as mainapi).
    /// </summary>
    public class LicenseClientTests : IDisposable
    {
        private readonly string baseAddress;
        /// <summary>
        /// The Guid keeps the log files of separate test instances apart; Dispose deletes the file.
        /// </summary>
        private readonly string logPath = Path.Combine(Path.GetTempPath(), "obsatra-support-" + Guid.NewGuid() + ".log");
        private readonly VendorServer.Server server;

        public LicenseClientTests()
        {
            baseAddress = "http://127.0.0.1:" + FreePort() + "/";
            // App_Revision + 1 is the revision that checkupdate reports as newer.
            server = new VendorServer.Server(baseAddress, AppsVariables.App_Build, AppsVariables.App_Revision + 1, logPath);
            server.Start();
        }

        public void Dispose()
        {
            // The server is stopped first, then its log file is removed.
            server.Dispose();
            File.Delete(logPath);
        }

        private static int FreePort()
        {
            // Port 0 lets the OS choose a free port; the listener is stopped again so the server,
            // or nothing, can use that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private Task<Response<object>> Post(Json body, string endpoint)
        {
            return LicenseClient.PostRequest(body, AppsVariables.ApiBase + endpoint, baseAddress);
        }

        [Fact]
        public async Task Verify_IsRefusedAndParsed()
        {
            // Machine M1 was never registered, so the server refuses. The response is still
            // parsed: status is false, LicenseInfo is filled and the title has no "Error", unlike
            // a transport failure.
            var resp = await Post(new Json { AppCode = AppsVariables.App_Code, MachineId = "M1", Email = "a@example.com" }, "verify");

            Assert.False(resp.status);
            Assert.Contains("Registered", resp.message);
            Assert.DoesNotContain("Error", resp.title);
            Assert.NotNull(resp.LicenseInfo);
            Assert.False(resp.LicenseInfo.Registered);
        }

        [Fact]
        public async Task Support_SucceedsAndIsLogged()
        {
            var feed = new FeedJson { Type = "Issue", Title = "Crash", Detail = "It broke", Email = "a@example.com", MachineId = "M1" };

            var resp = await LicenseClient.PostRequest(feed, AppsVariables.ApiBase + "support", baseAddress);

            Assert.Contains("SUCCESS", resp.title);
            // Assert.Single requires exactly one logged line; its fields are tab-separated in the
            // order Type, Title, Detail, Email, MachineId.
            string line = Assert.Single(File.ReadAllLines(logPath));
            Assert.Contains("Issue\tCrash\tIt broke\ta@example.com\tM1", line);
        }

        [Fact]
        public async Task CheckUpdate_ReportsNewerRevisionOnlyToOlderBuilds()
        {
            var older = new AppJson { AppCode = AppsVariables.App_Code, AppBuild = AppsVariables.App_Build, AppRevision = AppsVariables.App_Revision };
            var current = new AppJson { AppCode = AppsVariables.App_Code, AppBuild = AppsVariables.App_Build, AppRevision = AppsVariables.App_Revision + 1 };

            // If App_Revision were 5, older sends 5 and gets SUCCESS with ProdId 6, while current
            // sends 6 and gets no SUCCESS but a Remarks text.
            var update = await LicenseClient.PostRequest(older, AppsVariables.ApiBase + "checkupdate", baseAddress);
            var none = await LicenseClient.PostRequest(current, AppsVariables.ApiBase + "checkupdate", baseAddress);

            Assert.Contains("SUCCESS", update.title);
            Assert.Equal(AppsVariables.App_Revision + 1, update.LicenseInfo.ProdId);
            Assert.DoesNotContain("SUCCESS", none.title);
            Assert.False(string.IsNullOrEmpty(none.LicenseInfo.Remarks));
        }

        [Fact]
        public async Task NoServer_GivesErrorResponseWithNothingNull()
        {
            // A new free port has no listener, so the connection fails; the test requires an error
            // response whose strings are all non-null, not an exception.
            var resp = await LicenseClient.PostRequest(new Json(), AppsVariables.ApiBase + "verify", "http://127.0.0.1:" + FreePort() + "/");

            Assert.Contains("Error", resp.title);
            Assert.NotNull(resp.msg);
            Assert.NotNull(resp.message);
            Assert.NotNull(resp.LicenseInfo);
            Assert.NotNull(resp.LicenseInfo.Remarks);
        }

        [Fact]
        public async Task SignIn_OtpSignupLogin()
        {
            const string email = "ann@example.com";
            Assert.Contains("SUCCESS", (await Post(new Json { Name = "Ann", Email = email }, "otp")).title);
            // PendingCode reads the code the server issued for this email; .Value throws if no
            // code was issued.
            int code = server.PendingCode(email).Value;

            // The steps must run in this order: otp issues the code, signup uses it, and login
            // needs the account that signup created.
            var signup = await Post(new Json { Name = "Ann", Email = email, Password = "enc-pass", Otp = code, Type = "Trial" }, "signup");
            var login = await Post(new Json { Email = email, Password = "enc-pass" }, "login");
            var wrong = await Post(new Json { Email = email, Password = "other" }, "login");

            Assert.Contains("SUCCESS", signup.title);
            Assert.Contains("SUCCESS", login.title);
            Assert.True(login.status);
            Assert.Equal("Ann", login.data as string); // as LoginDialog reads it
            Assert.DoesNotContain("SUCCESS", wrong.title);
            Assert.False(string.IsNullOrEmpty(wrong.msg));
        }
    }
}
