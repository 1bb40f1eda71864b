/*
 * Drives the add-in's HTTP services (OIDC sign-in and refresh, announcements, analytics, error
 * reports, updates, wish list, chat and logout) against a local TestServer. The server's Answer
 * delegate builds each reply, and its Seen list records each request in the order it arrived. The
 * constructor points the process-wide main and identity URLs at that server and sets a known
 * access token. Dispose puts back every global that the field initialisers captured, saves the
 * settings, shuts analytics down and stops the server. Assertions index Seen by position, so the
 * order of service calls inside a test is part of what the test checks.
 */
using System.Net;
using System.Text;
using System.Text.Json;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.HTTP_Services.Announcement;
using TaldaTix.HTTP_Services.RevitErrors;
using TaldaTix.HTTP_Services.Static_File;
using TaldaTix.HTTP_Services.Wish_List_Errors;
using TaldaTix.HTTPServices.Analytics;
using TaldaTix.HTTPServices.Auth;
using TaldaTix.HTTPServices.Discord;
using TaldaTix.Models.Announcement;
using TaldaTix.Models.RevitCommand;
using TaldaTix.Models.RevitError;
using TaldaTix.Services.Login;
using TaldaTix.Tools.Updates;
using TaldaTix.Tools.WishListErrors;
using Xunit;
using Settings = TaldaTix.Properties.Settings;

// The server addresses and the signed-in user are process-wide (UrlPathVariable, Settings):
// tests that point them at their own listener must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TaldaTix.Tests
{
    /// <summary>
    /// xUnit creates one instance per test and calls Dispose after it, pass or fail, so each test
    /// starts from the redirected state and leaves the real values behind.
    /// </summary>
    public class ServicesTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own listener, so Seen holds only that test's requests.
        /// </summary>
        private readonly TestServer server = new TestServer();
        /// <summary>
        /// Field initialisers run before the constructor body, so these fields hold the values in
        /// force before the test redirected anything.
        /// </summary>
        private readonly string mainUrl = UrlPathVariable.mainUrl;
        private readonly string identityUrl = UrlPathVariable.identityUrl;
        private readonly string token = Settings.Default.token;
        private readonly string refreshtoken = Settings.Default.refreshtoken;
        private readonly string username = Settings.Default.username;
        private readonly string updateFolder = UpdateService.Folder;
        /// <summary>
        /// PATH is captured because the browser sign-in test puts its own xdg-open ahead of the
        /// real one.
        /// </summary>
        private readonly string path = Environment.GetEnvironmentVariable("PATH");

        public ServicesTests()
        {
            // Token and API requests both land on the same listener; tests tell them apart by
            // Path.
            UrlPathVariable.mainUrl = server.Url;
            UrlPathVariable.identityUrl = server.Url;
            // A fixed token lets tests assert the exact "Bearer access-1" header.
            Settings.Default.token = "access-1";
        }

        public void Dispose()
        {
            UrlPathVariable.mainUrl = mainUrl;
            UrlPathVariable.identityUrl = identityUrl;
            Settings.Default.token = token;
            Settings.Default.refreshtoken = refreshtoken;
            Settings.Default.username = username;
            // Saving writes the restored values back, so anything a test stored does not outlive
            // it.
            Settings.Default.Save();
            UpdateService.Folder = updateFolder;
            Environment.SetEnvironmentVariable("PATH", path);
            // Several tests Initialize analytics; shutting it down keeps queued events from
            // carrying into the next test.
            ToolAnalyticsService.Shutdown();
            server.Dispose();
        }

        /// <summary>
        /// Builds a three-part, JWT-shaped string whose middle part is the base64url form of a JSON
        /// payload with preferred_username and email. Padding is trimmed, '+' becomes '-' and '/'
        /// becomes '_'. The outer parts are the fixed "h" and "s", so only payload decoding is
        /// exercised.
        /// </summary>
        private static string IdToken(string username) =>
            "h." + Convert.ToBase64String(Encoding.UTF8.GetBytes($"{{\"preferred_username\":\"{username}\",\"email\":\"{username}@mail.test\"}}"))
                .TrimEnd('=').Replace('+', '-').Replace('/', '_') + ".s";

        [Fact]
        public void SignInExchangesTheCodeAndRefreshKeepsTheNewTokens()
        {
            OidcAuthService.DeviceName = "PC2025";
            // The reply echoes the request's grant_type into access_token, so the code exchange
            // yields "access-authorization_code" and the refresh yields "access-refresh_token",
            // proving which grant each call sent.
            server.Answer = r => (200, JsonSerializer.Serialize(new { access_token = "access-" + r.Form["grant_type"], refresh_token = "r.e.f", id_token = IdToken("an") }));

            var tokens = OidcAuthService.ExchangeCode("c0de", "http://127.0.0.1:9/oauth2/callback", "verifier");
            // This is set after the exchange, so Seen[1] shows that the refresh sends the stored
            // refresh token rather than one held from the exchange.
            Settings.Default.refreshtoken = "old.refresh.token";
            var refreshed = OidcAuthService.RefreshTokens();

            Assert.Equal("access-authorization_code", tokens.access_token);
            Assert.Equal("/oauth2/token", server.Seen[0].Path);
            Assert.Equal("c0de", server.Seen[0].Form["code"]);
            Assert.Equal("verifier", server.Seen[0].Form["code_verifier"]);
            Assert.Equal("PC2025", server.Seen[0].Headers["X-Device-Name"]);
            Assert.True(refreshed);
            Assert.Equal("old.refresh.token", server.Seen[1].Form["refresh_token"]);
            // The refresh stores the new access and refresh tokens and takes the username from the
            // id_token's preferred_username.
            Assert.Equal("access-refresh_token", Settings.Default.token);
            Assert.Equal("r.e.f", Settings.Default.refreshtoken);
            Assert.Equal("an", Settings.Default.username);
        }

        [Fact]
        public async Task SignInReachesTheCallbackAndKeepsTheTokens()
        {
            // The browser: an xdg-open that notes the authorize URL it is given.
            string browser = Directory.CreateTempSubdirectory("taldatix-browser").FullName, opened = Path.Combine(browser, "url");
            // The script writes its first argument, the authorize URL, to a file the test can read
            // back.
            File.WriteAllText(Path.Combine(browser, "xdg-open"), $"#!/bin/sh\necho \"$1\" > '{opened}'\n");
            // Only read and execute are needed for the shell to run it.
            File.SetUnixFileMode(Path.Combine(browser, "xdg-open"), UnixFileMode.UserRead | UnixFileMode.UserExecute);
            // Prepending the folder makes this script the xdg-open found first.
            Environment.SetEnvironmentVariable("PATH", browser + ":" + path);
            server.Answer = r => (200, JsonSerializer.Serialize(new { access_token = "access-2", refresh_token = "r.e.f", id_token = IdToken("an") }));

            var login = OidcAuthService.LoginAsync();
            // Polls for at most 50 × 100 ms = 5 s, stopping early once the URL file exists or
            // login has already finished, for example by faulting.
            for (int i = 0; i < 50 && !login.IsCompleted && !File.Exists(opened); i++)
                Thread.Sleep(100);
            // If login faulted, the inner exception's message becomes the failure text.
            Assert.False(login.IsFaulted, login.Exception?.InnerException?.Message);
            // The redirect_uri and state are read back from the authorize URL's query.
            var authorize = System.Web.HttpUtility.ParseQueryString(new Uri(File.ReadAllText(opened).Trim()).Query);
            // Plays the browser returning to the local callback with a code and the same state the
            // authorize URL carried.
            await new HttpClient().GetAsync($"{authorize["redirect_uri"]}?code=c0de&state={Uri.EscapeDataString(authorize["state"])}");

            Assert.Equal("an", (await login).username);
            // The exchange must send both the code and the exact redirect_uri used in the
            // authorize request.
            Assert.Equal(("c0de", authorize["redirect_uri"]), (server.Seen[0].Form["code"], server.Seen[0].Form["redirect_uri"]));
            Assert.Equal("access-2", Settings.Default.token);
        }

        [Fact]
        public void AnnouncementIsFetchedWithTheTokenAndOnlyPublishedOnesAreActive()
        {
            // As the assertions below require, a status of 0 maps to Active and a status of 1 does
            // not.
            server.Answer = r => (200, "{\"success\":true,\"result\":{\"id\":\"a7\",\"title\":\"New\",\"content\":\"**Hi**\",\"status\":0}}");
            var published = RevitAddinAnnouncementService.getTheLastAnnouncement();
            server.Answer = r => (200, "{\"success\":true,\"result\":{\"id\":\"a8\",\"status\":1}}");
            var cancelled = RevitAddinAnnouncementService.getTheLastAnnouncement();

            // The announcement request carries the stored access token as a Bearer header.
            Assert.Equal("Bearer access-1", server.Seen[0].Headers["Authorization"]);
            Assert.Equal(HttpStatusCode.OK, published.statusCode);
            Assert.Equal("a7", published.result.id);
            Assert.Equal(RevitAddinAnnouncementModel.Status.Active, published.result.status);
            Assert.NotEqual(RevitAddinAnnouncementModel.Status.Active, cancelled.result.status);
        }

        [Fact]
        public async Task AnalyticsBatchIsHeldWhileSignedOutAndPostedUnderTheMainServer()
        {
            // A null token is the signed-out state. The flush below must send nothing while the
            // event stays queued.
            Settings.Default.token = null;
            ToolAnalyticsService.Initialize("2025");
            ToolAnalyticsService.TrackToolOpened("WallRebar");
            await ToolAnalyticsService.FlushEvents();
            Assert.Empty(server.Seen);

            Settings.Default.token = "access-1";
            server.Answer = r => (200, "{}");
            // After sign-in, a second flush posts the held event, and Seen shows exactly one post.
            await ToolAnalyticsService.FlushEvents();

            var post = Assert.Single(server.Seen);
            Assert.Equal("/revitplugin/log_tool_analytics", post.Path);
            var events = JsonDocument.Parse(post.Body).RootElement.GetProperty("analytics_events");
            Assert.Contains(events.EnumerateArray(), e => e.GetProperty("toolName").GetString() == "WallRebar"
                && e.GetProperty("eventType").GetInt32() == (int)ToolEventType.ToolOpened);
        }

        [Fact]
        public void RevitErrorsAreReportedAndRetriedOnceAfterAnExpiredToken()
        {
            Settings.Default.refreshtoken = "old.refresh.token";
            // Token requests return access-2. API requests succeed only with "Bearer access-2" and
            // get 401 otherwise, so the first report, sent with access-1, is refused.
            server.Answer = r => r.Path == "/oauth2/token" ? (200, "{\"access_token\":\"access-2\"}")
                : r.Headers["Authorization"] == "Bearer access-2" ? (200, "{\"success\":true}") : (401, "");

            var response = RevitErrorsService.Posts(new List<RevitErrorPostModel> { new RevitErrorPostModel("Wall join failed", "Autodesk Revit 2025", "2025", "25.0") });

            Assert.Equal(HttpStatusCode.OK, response.statusCode);
            // A 401 leads to one refresh and one retry of the same report, giving exactly three
            // requests in this order.
            Assert.Equal(new[] { "/api/revittrickerror", "/oauth2/token", "/api/revittrickerror" }, server.Seen.Select(r => r.Path));
            // The retried request still carries the api-key header.
            Assert.Equal("YOUR_API_KEY", server.Seen[2].Headers["api-key"]);
            var report = JsonDocument.Parse(server.Seen[2].Body).RootElement[0];
            Assert.Equal("Wall join failed", report.GetProperty("Description").GetString());
            Assert.Equal("2025", report.GetProperty("RevitVersionNumber").GetString());
        }

        /// <summary>
        /// Its Execute throws, so the base command's error path runs.
        /// </summary>
        private class FailingCommand : RevitBaseCommand
        {
            public override IRevitBaseCommandResult Execute() => throw new InvalidOperationException("Wall join failed");
        }

        [Fact]
        public void FailedCommandIsTrackedAndReportedWhenRevitCloses()
        {
            server.Answer = r => (200, "{\"success\":true}");
            // RevitErrors is process-wide, and clearing it leaves only this test's error to
            // report.
            Application.RevitErrors.Clear();
            ToolAnalyticsService.Initialize("2025");
            var app = new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(new Document()) };
            string message = null;

            // The exception still escapes the base Execute, yet the later assertions show the open
            // and error events and the error report were recorded before it did.
            Assert.Throws<InvalidOperationException>(() => new FailingCommand().Execute(new ExternalCommandData(app), ref message, new ElementSet()));
            // Shutting the application down sends both the analytics batch and the collected Revit
            // errors, which are found below by Path.
            new Application().OnShutdown(new UIControlledApplication());

            // Keeps only this command's events, by class name, in the order they were posted.
            // ToolOpened must come before ToolError.
            var events = JsonDocument.Parse(server.Seen.Single(r => r.Path == "/revitplugin/log_tool_analytics").Body).RootElement.GetProperty("analytics_events")
                .EnumerateArray().Where(e => e.GetProperty("toolName").GetString() == nameof(FailingCommand)).Select(e => (ToolEventType)e.GetProperty("eventType").GetInt32());
            Assert.Equal(new[] { ToolEventType.ToolOpened, ToolEventType.ToolError }, events);
            var report = JsonDocument.Parse(server.Seen.Single(r => r.Path == "/api/revittrickerror").Body).RootElement.EnumerateArray().Single();
            Assert.Contains("Wall join failed", report.GetProperty("Description").GetString());
            // The version name, number and build in the report come from the Application object
            // created in this test.
            Assert.Equal(("Autodesk Revit 2025", "2025", "25.0.0.0"), (report.GetProperty("RevitVersionName").GetString(), report.GetProperty("RevitVersionNumber").GetString(), report.GetProperty("RevitVersionBuild").GetString()));
        }

        [Fact]
        public void UpdateCheckFindsTheNewerReleaseAndStagesNoUnsignedSetup()
        {
            // A unique folder per run keeps files staged by other runs out of the assertions.
            UpdateService.Folder = Path.Combine(Path.GetTempPath(), "taldatix-updates-" + Guid.NewGuid().ToString("N"));
            // The server offers 99.0.0, and its setup download is a body that is not a signed
            // executable.
            server.Answer = r => r.Path == "/setup.exe" ? (200, "MZ not signed")
                : (200, JsonSerializer.Serialize(new { version = "99.0.0", mandatory = true, notes = "Faster rebar", url = server.Url + "/setup.exe" }));

            // CheckNow rejects the unsigned download with InvalidOperationException. The
            // assertions below show that nothing was staged and no .exe was left behind.
            Assert.Throws<InvalidOperationException>(() => UpdateService.CheckNow());

            Assert.Equal("/revitplugin/latest_version", server.Seen[0].Path);
            // The version check sends the installed version as the "current" query value.
            Assert.Equal(UpdateService.CurrentVersion, server.Seen[0].Query["current"]);
            Assert.Equal("/setup.exe", server.Seen[1].Path);
            Assert.Null(UpdateService.Load().Staged);
            Assert.Empty(Directory.GetFiles(UpdateService.Folder, "*.exe"));

            // When the server offers 1.0.0, Check returns null, so no update is offered.
            server.Answer = r => (200, JsonSerializer.Serialize(new { version = "1.0.0", url = server.Url + "/setup.exe" }));
            Assert.Null(UpdateService.Check());
        }

        [Fact]
        public void WishListPostCarriesTheTypeAndText()
        {
            server.Answer = r => (200, "{\"success\":true}");

            var response = WishListErrorsService.Create(new WishListErrorsCreateModel { type = WishListErrorsType.ERRORS, content = "The wall rebar form closes when no wall is selected." });

            Assert.Equal(HttpStatusCode.OK, response.statusCode);
            Assert.Equal("/api/revittricksfeedback", server.Seen[0].Path);
            Assert.Equal("Bearer access-1", server.Seen[0].Headers["Authorization"]);
            // The exact body shows that the type is written as its number (1 for ERRORS), with
            // type first and then content.
            Assert.Equal("{\"type\":1,\"content\":\"The wall rebar form closes when no wall is selected.\"}", server.Seen[0].Body);
        }

        [Fact]
        public async Task ChatMessageIsSentToTheChannel()
        {
            server.Answer = r => (200, "");

            // A 200 reply with an empty body counts as sent.
            var sent = await new DiscordBackendService().SendMessageAsync("general", "Hello from Revit");

            Assert.True(sent);
            Assert.Equal("/api/discord/channels/send", server.Seen[0].Path);
            Assert.Equal("Bearer access-1", server.Seen[0].Headers["Authorization"]);
            var body = JsonDocument.Parse(server.Seen[0].Body).RootElement;
            Assert.Equal("general", body.GetProperty("channel").GetString());
            Assert.Equal("Hello from Revit", body.GetProperty("message").GetString());
        }

        [Fact]
        public async Task ChatLoadsTheChannelsAndShowsTheMessagesOldestFirst()
        {
            // The channel list is answered first. Any other path gets two messages listed m2 then
            // m1, the first with an image.
            server.Answer = r => r.Path == "/api/discord/channels" ? (200, "[{\"name\":\"general\",\"id\":\"1\"},{\"name\":\"help\",\"id\":\"2\"}]")
                : (200, "[{\"id\":\"m2\",\"author\":\"Lan\",\"content\":\"Fixed\",\"image\":{\"url\":\"http://127.0.0.1:9/a.png\"}},{\"id\":\"m1\",\"author\":\"An\",\"content\":\"Rebar?\"}]");
            var service = new DiscordBackendService();

            var channels = await service.GetChannelsAsync();
            var messages = await service.GetChannelMessagesAsync(channels[0].Name);

            Assert.Equal(new[] { "general", "help" }, channels.Select(c => c.Name));
            Assert.Equal("/api/discord/channels/general", server.Seen[1].Path);
            // Messages are requested with a limit of 50.
            Assert.Equal("50", server.Seen[1].Query["limit"]);
            Assert.Equal("Bearer access-1", server.Seen[1].Headers["Authorization"]);
            // The service returns the messages in the reverse of the order the server listed them,
            // so m1 comes first.
            Assert.Equal(new[] { "m1", "m2" }, messages.Select(m => m.Id));
            Assert.Equal("http://127.0.0.1:9/a.png", messages[1].Image.Url);
        }

        [Fact]
        public void UpdateAskedForOnCloseRunsItsSetupWhenRevitCloses()
        {
            UpdateService.Folder = Path.Combine(Path.GetTempPath(), "taldatix-updates-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(UpdateService.Folder);
            string setup = Path.Combine(UpdateService.Folder, "setup");
            // The fake setup writes an "installed" status into its third argument.
            File.WriteAllText(setup, "#!/bin/sh\necho '{\"status\":\"installed\"}' > \"$3\"\n");
            File.SetUnixFileMode(setup, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            // Stages 99.0.0 with this script as its setup.
            UpdateService.Update(s => s.Staged = new UpdateService.StagedUpdate { Version = "99.0.0", SetupPath = setup });

            // Deferring with Later keeps the staged update through End, so nothing runs at close.
            UpdateService.Later("99.0.0");
            UpdateStartup.End();
            Assert.NotNull(UpdateService.Load().Staged);

            // After InstallOnClose, End clears the staged entry and launches the setup.
            UpdateService.InstallOnClose();
            UpdateStartup.End();
            Assert.Null(UpdateService.Load().Staged);
            // The setup runs separately, so the test polls for result.json for up to 5 s before
            // reading the result.
            for (int i = 0; i < 50 && !File.Exists(Path.Combine(UpdateService.Folder, "result.json")); i++)
                Thread.Sleep(100);
            Assert.Equal("installed", UpdateService.TakeSetupResult()?.Status);
        }

        // OnStartup answers a refused refresh with LoginToTaldaTixService.logout(), which revokes the
        // session and then clears the settings; logout waits for TaldaTix.Application (src/TaldaTix.cs),
        // so this follows it as far as it is in the build.
        [Fact]
        public void RefusedRefreshLogsOutAsStartUpDoes()
        {
            Settings.Default.refreshtoken = "old.refresh.token";
            Settings.Default.username = "an";
            // The token endpoint refuses the refresh with invalid_grant, while the logout call
            // gets a plain 200.
            server.Answer = r => r.Path == "/oauth2/token" ? (400, "{\"error\":\"invalid_grant\"}") : (200, "");
            // logout disables this panel, so the test gives it one and puts null back at the end.
            Application.Panel_Arc2 = new Autodesk.Revit.UI.RibbonPanel("Structural", "TaldaTix");

            // A refused refresh returns false and leaves the stored access token untouched.
            Assert.False(OidcAuthService.RefreshTokens());
            Assert.Equal("access-1", Settings.Default.token);
            LoginToTaldaTixService.logout();

            Assert.Equal("old.refresh.token", server.Seen[0].Form["refresh_token"]);
            Assert.Equal("/auth/logout", server.Seen[1].Path);
            // Logout sends the old refresh token to /auth/logout under the form key
            // "refreshtoken", then clears all three settings.
            Assert.Equal("old.refresh.token", server.Seen[1].Form["refreshtoken"]);
            Assert.Null(Settings.Default.token);
            Assert.Null(Settings.Default.refreshtoken);
            Assert.Null(Settings.Default.username);
            Assert.False(Application.Panel_Arc2.Enabled);
            Application.Panel_Arc2 = null;
        }
    }
}
