/*
 * Runs the API client against the stub server started by CloudServerFixture: sign-in, model
 * creation, storage uploads and reads, the 401 retry, version history and saves, JWT email
 * parsing, an abandoned browser sign-in and a cancelled upload. ApiClient keeps its token and
 * email in static state, so most tests call SignIn first. Traffic assertions compare the server's
 * logged request lines with a count taken before the call, because every test in the collection
 * shares that log.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace Obtevia.Tests.Client
{
    /// <summary>
    /// Tests in one xUnit collection share the fixture and do not run in parallel, which the static
    /// ApiClient state needs.
    /// </summary>
    [Collection("CloudServer")]
    public class ApiClientTests
    {
        private readonly CloudServerFixture _server;

        public ApiClientTests(CloudServerFixture server)
        {
            _server = server;
        }

        /// <summary>
        /// Each call makes a new TestBrowserAuthClient with its own token folder, so no token
        /// stored by an earlier test is reused.
        /// </summary>
        private static Task SignIn(AuthMode mode) => ApiClient.Initialize(new JsonHttpClient(QEnvironment.ApiUrl), new BinaryHttpClient(QEnvironment.ApiUrl), new TestBrowserAuthClient(), mode);

        [Fact]
        public async Task SignInCreateModelUploadAndReadBack()
        {
            await SignIn(AuthMode.Mandatory);
            Assert.NotNull(ApiClient.Token.AccessToken);
            Assert.Equal("local.user@localhost", ApiClient.CurrentEmail);
            var user = await ApiClient.GetUserLaunchData();
            Assert.Equal(("local-user", "local.user@localhost"), (user.Id, user.Email));

            var project = (await ApiClient.ListProjects()).First(p => p.CanCreateModels());
            var model = await ApiClient.CreateModel(project.Id, new CreateModelProperties { Name = "Export" });
            Assert.Equal(project.Id, model.ProjectId);

            var storage = new S3Storage(new StorageUri(model.StorageUrl));
            Assert.True(await storage.Initialize(true));
            // Creates 250 files of 1 to 1744 bytes (1 + 7 × 249 for the last), staged under one
            // folder so the listing below can count them.
            var files = Enumerable.Range(0, 250).ToDictionary(i => $"Versions/v1/MasterData/{i}.bin", i => RandomNumberGenerator.GetBytes(1 + i * 7));
            foreach (var (path, data) in files)
                storage.StageDataForWrite(path, data);
            // Holds 12 MiB and 5 bytes, large enough that it is expected to go up as one multipart
            // upload, checked through the complete-upload count.
            var large = RandomNumberGenerator.GetBytes(12 * 1024 * 1024 + 5);
            var multipartUploads = _server.CountRequests("POST /api/storage/complete-upload 200");
            await storage.WriteData("Versions/v1/Large.bin", large);
            await storage.AwaitAllStagedWrites();
            // CountRequests waits for the extra line because the server logs after answering;
            // Equal also rules out a second completed upload.
            Assert.Equal(multipartUploads + 1, _server.CountRequests("POST /api/storage/complete-upload 200", multipartUploads + 1));

            var provider = new HttpClientDataProvider(model.StorageUrl);
            foreach (var (path, data) in files)
                Assert.Equal(data, await provider.GetDataByteArray(path));
            Assert.Equal(large, await provider.GetDataByteArray("Versions/v1/Large.bin"));
            // Only the 250 staged files lie under MasterData; the large file is outside that
            // folder.
            Assert.Equal(250, (await provider.ListFiles("Versions/v1/MasterData")).Count());
            await Assert.ThrowsAsync<ArgumentException>(() => provider.GetDataByteArray("Versions/v1/Missing.bin"));
        }

        [Fact]
        public async Task WrongTokenIsRetriedOnceAfterA401AndThenFails()
        {
            await SignIn(AuthMode.Public);
            // Builds a JWT-shaped token whose payload carries a different email, with the padding
            // trimmed as in a JWT segment.
            var payload = Convert.ToBase64String(Encoding.UTF8.GetBytes("{\"sub\":\"local-user\",\"email\":\"someone@else\"}")).TrimEnd('=');
            ApiClient.Token = new AccessTokenResponse { AccessToken = "e30." + payload + ".c2lnbmF0dXJl" };
            var unauthorized = _server.CountRequests("GET /api/projects 401");

            Assert.Null(await ApiClient.ListProjects());
            // Expects two 401s: the first request and exactly one retry, after which ListProjects
            // gives null instead of throwing.
            Assert.Equal(unauthorized + 2, _server.CountRequests("GET /api/projects 401", unauthorized + 2));
        }

        [Fact]
        public async Task ExportedVersionIsInTheHistoryAndSavesNeedKnownParents()
        {
            await SignIn(AuthMode.Mandatory);
            var project = (await ApiClient.ListProjects()).First(p => p.CanCreateModels());
            var model = await ApiClient.CreateModel(project.Id, new CreateModelProperties { Name = "Versions" });
            var dbInfo = DbInfo.InitializeForDbModels(model.ProjectId, model.Id);
            Assert.True(await ApiClient.NotifyRevitExport(dbInfo, new VersionInfo("export", "Revit Export", VersionVisibility.ePublic, VersionState.Full, null, null, "local-user", DateTime.UtcNow)));
            Assert.Equal("export", (await ApiClient.GetVersionHistory(dbInfo)).LastPublicVersion.Id);

            // A personal edit whose parent is the exported version is accepted and becomes the
            // last personal version.
            var edit = new VersionInfo("edit", "Edit", VersionVisibility.ePersonal, VersionState.OnlyModifications, "export", null, "local-user", DateTime.UtcNow);
            Assert.Equal("edit", (await ApiClient.Save(dbInfo, edit, new ModelModifications())).LastPersonalVersion.VersionId);
            // The same save with a parent missing from the history is rejected with
            // InvalidVersion.
            var orphan = new VersionInfo("orphan", "Edit", VersionVisibility.ePersonal, VersionState.OnlyModifications, "unknown", null, "local-user", DateTime.UtcNow);
            Assert.Equal(ApiError.InvalidVersion, (await Assert.ThrowsAsync<ApiException>(() => ApiClient.Save(dbInfo, orphan, new ModelModifications()))).Error);
        }

        /// <summary>
        /// A JWT payload is base64url: a name like "Jürgen Groß" encodes with '_'.
        /// </summary>
        [Fact]
        public void EmailIsReadFromABase64UrlPayload()
        {
            // Standard Base64 becomes base64url by trimming '=' and mapping '+' to '-' and '/' to
            // '_'.
            var payload = Convert.ToBase64String(Encoding.UTF8.GetBytes("{\"name\":\"Jürgen Groß\",\"email\":\"x@localhost\"}")).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            Assert.Equal("x@localhost", ApiClient.GetEmailFromJwt("e30." + payload + ".c2ln"));
        }

        /// <summary>
        /// A user who closes the browser never comes back to the listener: the sign-in ends after its
        /// timeout without a token instead of awaiting forever.
        /// </summary>
        [Fact]
        public async Task SignInEndsWhenTheBrowserIsClosed()
        {
            var before = ApiClient.Token;
            var client = new ClosedBrowserAuthClient();
            var signIn = client.SignIn(new SignInOptions());
            // The 30 second delay bounds the wait: if WhenAny returns the delay task, the sign-in
            // ran past its one second timeout.
            Assert.Same(signIn, await Task.WhenAny(signIn, Task.Delay(TimeSpan.FromSeconds(30))));
            // Awaiting surfaces any exception the sign-in ended with.
            await signIn;
            Assert.NotNull(client.OpenedUrl);
            // Same checks reference identity, so no new token object was set.
            Assert.Same(before, ApiClient.Token);
        }

        /// <summary>
        /// A cancelled upload ends AwaitAllStagedWrites quietly (the add-in's cancel) and stores nothing.
        /// </summary>
        [Fact]
        public async Task CancelledStagedUploadEndsQuietly()
        {
            await SignIn(AuthMode.Mandatory);
            var project = (await ApiClient.ListProjects()).First(p => p.CanCreateModels());
            var model = await ApiClient.CreateModel(project.Id, new CreateModelProperties { Name = "Cancelled" });
            var storage = new S3Storage(new StorageUri(model.StorageUrl));
            storage.StageDataForWrite("Versions/v1/a.bin", new byte[] { 1 });
            storage.Cancel();
            // Awaiting after Cancel must complete without throwing, and the read below finds no
            // file.
            await storage.AwaitAllStagedWrites();
            await Assert.ThrowsAsync<ArgumentException>(() => new HttpClientDataProvider(model.StorageUrl).GetDataByteArray("Versions/v1/a.bin"));
        }

        /// <summary>
        /// The browser is opened but closed by the user without signing in.
        /// </summary>
        private class ClosedBrowserAuthClient : TestBrowserAuthClient
        {
            /// <summary>
            /// Records the URL instead of requesting it, so nothing ever reaches the sign-in
            /// listener.
            /// </summary>
            public string OpenedUrl;

            public override void OpenUrl(string url) => OpenedUrl = url;

            /// <summary>
            /// Shortened so the abandoned sign-in ends well within the test's wait.
            /// </summary>
            protected override TimeSpan SignInTimeout => TimeSpan.FromSeconds(1);
        }
    }
}
