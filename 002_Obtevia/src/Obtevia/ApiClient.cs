/*
 * Holds process-wide state for talking to the remote API at QEnvironment.ApiUrl, and wraps each
 * endpoint in a static method. Initialize must run before anything else: it stores the JSON,
 * binary and auth clients, tags both HTTP clients with the client version header, and then runs
 * RefreshAuthentication according to the chosen AuthMode. Setting Token pushes the bearer token
 * into both HTTP clients and derives CurrentEmail from it. Most endpoints go through private
 * Get/Post/Put helpers, which retry once after a forced re-sign-in when the server answers 401.
 * Their results are then mapped to library types or deserialized from binary payloads.
 */
using Newtonsoft.Json.Linq;
using Obtevia.Library;
using Obtevia.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Obtevia
{
    public static class ApiClient
    {

        public static bool OfflineModus = false;
        public static ModelUri OfflineModelUri = null;

        /// <summary>
        /// Set by Initialize. The endpoint methods dereference these directly, so calling one
        /// before Initialize fails.
        /// </summary>
        public static IAuthClient AuthClient;
        public static IJsonHttpClient JsonClient;
        public static IBinaryHttpClient BinaryClient;

        /// <summary>
        /// Selects what RefreshAuthentication does. It keeps its default value until the public
        /// Initialize overload with an AuthMode sets it.
        /// </summary>
        private static AuthMode _authMode;
        /// <summary>
        /// Starts true and turns false the first time a non-null token is applied while both HTTP
        /// clients exist.
        /// </summary>
        public static bool IsAuthenticating = true;

        /// <summary>
        /// Convenience overload that builds the default JSON and binary clients against
        /// QEnvironment.ApiUrl, paired with a DesktopAuthClient.
        /// </summary>
        public static async Task Initialize(AuthMode authMode, SignInOptions options = null)
        {
            await Initialize(new JsonHttpClient(QEnvironment.ApiUrl), new BinaryHttpClient(QEnvironment.ApiUrl), new DesktopAuthClient(), authMode, options);
        }

        public static async Task Initialize(IJsonHttpClient client, IBinaryHttpClient binaryHttpClient, IAuthClient authClient, AuthMode authMode, SignInOptions options = null)
        {
            // Clients are stored before the mode and the refresh, because RefreshAuthentication
            // throws InvalidOperationException while JsonClient or AuthClient is null.
            Initialize(client, binaryHttpClient, authClient);
            _authMode = authMode;
            await RefreshAuthentication(options);
        }

        private static void Initialize(IJsonHttpClient client, IBinaryHttpClient binaryHttpClient, IAuthClient authClient)
        {
            JsonClient = client;
            BinaryClient = binaryHttpClient;
            AuthClient = authClient;
            // The header goes on both clients so that JSON and binary requests both report
            // QEnvironment.ClientVersion.
            JsonClient.AddHeader("X-Client-Version", QEnvironment.ClientVersion);
            BinaryClient.AddHeader("X-Client-Version", QEnvironment.ClientVersion);
            // Re-applies any token assigned before the clients existed. The setter skips the
            // bearer update while a client is null, so without this such a token would never reach
            // the request headers.
            Token = _token;
        }

        /// <summary>
        /// The outcome depends on _authMode: None does nothing, Mandatory runs SignIn with the
        /// caller's options, and Public only tries a silent sign-in.
        /// </summary>
        private static async Task RefreshAuthentication(SignInOptions options = null)
        {
            if (JsonClient == null || AuthClient == null)
                throw new InvalidOperationException("ApiClient is not initialized");

            if (_authMode == AuthMode.None)
                return;

            if (_authMode == AuthMode.Mandatory)
                await SignIn(options);

            if (_authMode == AuthMode.Public)
                await SignIn(new SignInOptions { SilentOnly = true });

            // The check relies on sign-in having set Token. Under Public a missing token is
            // tolerated, while any mode other than None and Public, such as Mandatory, throws
            // UnauthorizedAccessException.
            if (Token == null && _authMode != AuthMode.None && _authMode != AuthMode.Public)
                throw new UnauthorizedAccessException("Authentication failed");
        }

        public static async Task SignIn(SignInOptions options = null)
        {
            // Null options become a default SignInOptions, in which every flag is false.
            await AuthClient.SignIn(options ?? new SignInOptions());
        }

        private static AccessTokenResponse _token;
        public static string CurrentEmail;
        /// <summary>
        /// Assigning null only clears the field. The bearer header already set on the clients, and
        /// CurrentEmail, stay as they were.
        /// </summary>
        public static AccessTokenResponse Token
        {
            get => _token;
            set
            {
                _token = value;
                if (_token == null || JsonClient == null || BinaryClient == null) return;
                JsonClient.SetBearerToken(_token.AccessToken);
                BinaryClient.SetBearerToken(_token.AccessToken);
                IsAuthenticating = false;
                // Parses the JWT payload, so a token without a dot-separated payload segment makes
                // this setter throw after the headers were already updated.
                CurrentEmail = GetEmailFromJwt(_token.AccessToken);
            }
        }

        public static async Task<IEnumerable<ModelUriWithVersion>> GetModelLaunchData(string query)
        {
            // The query text is appended to client/launch as is, so any '?' or '/' separator has
            // to be part of query.
            var head = await Get<ModelLaunchDataView[]>($"client/launch{query}");
            if (!head.Success)
                head.ThrowIfFailed();

            // An empty list becomes an ApiException with BadRequest and InvalidQuery rather than
            // an empty result.
            if (head.Result.Length == 0)
            {
                throw new ApiException(HttpStatusCode.BadRequest, ApiError.InvalidQuery, "No models found");
            }

            // The session user is taken from the first entry only; the User of later entries is
            // not read.
            Session.SetUser(head.Result.First().User);

            // Flags are recorded in session sets by model id. The caller only receives
            // ModelUriWithVersion values, while the session keeps which models are older versions
            // or in conflict.
            foreach (var viewModel in head.Result)
            {
                if (viewModel.OlderVersion)
                {
                    Session.OlderVersionModels.Add(viewModel.Id);
                }

                if (viewModel.OngoingConflict)
                {
                    Session.ConflictModels.Add(viewModel.Id);
                }
            }

            // Select is deferred, so ToModelUri runs each time the returned sequence is
            // enumerated, not here.
            return head.Result.Select(v => v.ToModelUri());
        }

        public static async Task<ModelView> CreateModel(string projectId, CreateModelProperties properties)
        {
            // Sends properties as the JSON body through the retrying Post helper and returns its
            // Result as is.
            return (await Post<ModelView>($"projects/{projectId}/models", properties)).Result;
        }

        public static async Task<UserLaunchDataViewArray> GetModelContributors(OnlineDbInfo dbInfo)
        {
            // Refreshes first because this call goes to BinaryClient directly, so it has no retry
            // on 401.
            await RefreshAuthentication();
            // First we have to read the content into the memory stream as it returns an empty stream unless we do this
            var head = await BinaryClient.Get($"client/models/{dbInfo.ModelId}/contributors");
            if (!head.Success) throw new Exception($"{head.Error}, {Token}");
            var contributorBytes = head.Result;
            using var stream = StreamConverter.ToStream(contributorBytes);
            return UserLaunchDataViewArray.DeserializeBinary(stream);
        }

        /// <summary>
        /// Same flow as GetModelContributors. UserLaunchDataView.DeserializeBinary returns only the
        /// first user of the array, or null when the array is empty.
        /// </summary>
        public static async Task<UserLaunchDataView> GetUserLaunchData()
        {
            await RefreshAuthentication();
            // First we have to read the content into the memory stream as it returns an empty stream unless we do this
            var head = await BinaryClient.Get($"client/me");
            if (!head.Success) throw new Exception($"{head.Error}, {Token}");
            var contributorBytes = head.Result;
            using var stream = StreamConverter.ToStream(contributorBytes);
            return UserLaunchDataView.DeserializeBinary(stream);
        }

        public static async Task<VersionHistorySnapshot> GetVersionHistory(OnlineDbInfo dbInfo)
        {
            // A failed request throws with the error text in the message; a successful one is
            // mapped to a VersionHistorySnapshot.
            var head = await Get<ModelVersionHistoryView >($"client/models/{dbInfo.ModelId}/version-history");
            if (!head.Success) throw new Exception($"{head.Error}, {Token}");
            return !head.Success ? null
               : head.Result.ToVersionHistorySnapshot();
        }

        public static async Task<VersionInfo> DiscardChanges(OnlineDbInfo dbInfo)
        {
            // The revert, publish, conflict and close calls report failure by returning null
            // instead of throwing.
            var head = await Put<ModelVersionView>($"projects/{dbInfo.ProjectId}/models/{dbInfo.ModelId}/revert");
            return !head.Success ? null
                : head.Result.ToVersionInfo();
        }

        public static async Task<VersionInfo> RevertTo(OnlineDbInfo dbInfo, string versionId)
        {
            // Same as DiscardChanges, but the target versionId is appended to the revert path.
            var head = await Put<ModelVersionView>($"projects/{dbInfo.ProjectId}/models/{dbInfo.ModelId}/revert/{versionId}");
            return !head.Success ? null
                : head.Result.ToVersionInfo();
        }

        public static async Task FinishProcess(int processId, object processOutput = null)
        {
            // Finishing a process is a POST, and progress updates in NotifyProcessProgress are a
            // PUT to the same processes/{processId} path. Both throw with the PrintError text on
            // failure.
            var head = await Post<EmptyView>($"processes/{processId}", processOutput);
            if (!head.Success)
                throw new Exception(head.PrintError());
        }

        public static async Task NotifyProcessProgress(int processId, object progressUpdate)
        {
            var head = await Put<EmptyView>($"processes/{processId}", progressUpdate);
            if (!head.Success)
                throw new Exception(head.PrintError());
        }

        public static async Task<VersionInfo> Publish(OnlineDbInfo dbInfo, string message)
        {
            // The message becomes the Title of PublishProperties.
            var head = await Put<ModelVersionView>($"projects/{dbInfo.ProjectId}/models/{dbInfo.ModelId}/publish", new PublishProperties { Title = message });
            return !head.Success ? null
                : head.Result.ToVersionInfo();
        }

        public static async Task<VersionInfo> SolveConflict(OnlineDbInfo dbInfo, bool prioritizePublicVersion, bool publishSolution)
        {
            // An anonymous object, so the JSON property names come from the two parameter names as
            // written.
            var head = await Put<ModelVersionView>($"projects/{dbInfo.ProjectId}/models/{dbInfo.ModelId}/conflict",
                new { prioritizePublicVersion, publishSolution });
            return !head.Success ? null
                : head.Result.ToVersionInfo();
        }

        public static async Task<VersionHistorySnapshot> NotifyClose(OnlineDbInfo dbInfo)
        {
            var head = await Put<ModelVersionHistoryView>($"projects/{dbInfo.ProjectId}/models/{dbInfo.ModelId}/close");
            return !head.Success ? null
                : head.Result.ToVersionHistorySnapshot();
        }

        public static async Task<bool> NotifyRevitExport(OnlineDbInfo dbInfo, VersionInfo versionInfo)
        {
            // Refreshes up front because the JsonClient.Put below bypasses the retrying helper.
            await RefreshAuthentication();
            // Copies the version fields, sending the enums as their names. HasThumbnails is always
            // true in this request.
            var slimVersion = new NotifyRevitExportProperties()
            {
                VersionId = versionInfo.Id,
                PersonalParentId = versionInfo.PersonalParentId,
                PublicParentId = versionInfo.PublicParentId,
                Title = versionInfo.Title,
                Visibility = versionInfo.Visibility.ToString(),
                State = versionInfo.State.ToString(),
                HasThumbnails = true
            };
            var response = await JsonClient.Put<EmptyView>($"projects/{dbInfo.ProjectId}/models/{dbInfo.ModelId}/notify-revit-export", slimVersion);

            // Failure is reported as false instead of an exception.
            return response.Success;
        }

        public static async Task<ModelVersionHistoryView> Save(OnlineDbInfo dbInfo, VersionInfo versionInfo, ModelModifications modifications)
        {
            // Version metadata and modifications travel together as one binary body, which
            // ToByteArrayAsync produces before the request is sent.
            var properties = new ModelVersionPropertiesWithModifications(new ModelVersionProperties()
            {
                VersionId = versionInfo.Id,
                PersonalParentId = versionInfo.PersonalParentId,
                PublicParentId = versionInfo.PublicParentId,
                Title = versionInfo.Title,
                Visibility = versionInfo.Visibility.ToString(),
                State = versionInfo.State.ToString()
            }, modifications);

            try
            {
                var path = $"projects/{dbInfo.ProjectId}/models/{dbInfo.ModelId}/save";
                var result = await Put(path, await properties.ToByteArrayAsync());
                // Failures surface as exceptions. Only ApiException is handled below, so other
                // exception types reach the caller.
                result.ThrowIfFailed();
                using var reader = new BinaryReader(StreamConverter.ToStream(result.Result));
                return ModelVersionHistoryView.Read(reader);
            }
            catch (ApiException ex)
            {
                // InvalidVersion is rethrown; every other ApiException makes Save return null.
                if (ex.Error == ApiError.InvalidVersion)
                    throw;
                return null;
            }
        }

        public static void EndSession()
        {
            // No end-session request is made without authentication, with the desktop auth client,
            // or outside edit mode.
            if (_authMode == AuthMode.None ||
                AuthClient is DesktopAuthClient ||
                Session.Mode != SessionMode.Edit)
                return;

            // Not done asynchronously because it would not complete if the program ends before it is done
            using (QLog.TelemetryScope(QLogArea.ObteviaClient, nameof(ApiClient) + "." + nameof(EndSession)))
            {
                // Builds one id parameter per model with full access. For ids 5 and 9 the URL
                // becomes client/end-session?id=5&id=9; with no such model it ends in a bare '?'.
                var queryStrings = string.Join("&", Session.VersionedModels.Select(pair => pair.Item1)
                    .Where(m => m.Access == ModelAccess.Full)
                    .Select(m => $"id={m.ModelId}"));
                JsonClient.Post<EmptyView>($"client/end-session?{queryStrings}", null);
            }
        }

        public static async Task ToggleOnboardingInfo(bool showInfo)
        {
            // The show/hide choice is encoded in the path rather than in a body.
            await Put<EmptyView>($"client/onboarding/{(showInfo ? "show" : "hide")}");
        }

        public static async Task UpdateWhatsNewMessageVersion(int newVersion)
        {
            // The new version number is sent as the JSON body of a PUT.
            await Put<EmptyView>($"client/me/whats-new-message-version", new UpdateWhatsNewMessageVersionProperties { Version = newVersion });
        }

        public static async Task<ProjectView[]> ListProjects()
        {
            var result = await Get<ProjectViewArray>("projects");
            // Returns null on failure; on success the projects come from the Data member of the
            // wrapper.
            return result != null && result.Success ? result.Result.Data : null;
        }

        public static async Task<ClassificationLibraryModifications> GetClassificationLibraryModifications(DateTime lastUpdated)
        {
            // Without a project in the session there is nothing to query, so null is returned
            // before any request.
            if (Session.ProjectId.IsNullOrEmpty()) return null;

            // lastUpdated goes into the path as the signed 64-bit value from DateTime.ToBinary,
            // which also encodes the DateTime Kind.
            var result = await GetBinary($"client/projects/{Session.ProjectId}/classifications/{lastUpdated.ToBinary()}");
            if (!result.Success) return null;

            using var stream = StreamConverter.ToStream(result.Result);
            using var reader = new BinaryReader(stream);
            return ClassificationLibraryModifications.Deserialize(reader);
        }

        public static async Task<MaterialLibraryModifications> GetMaterialLibraryModifications(DateTime lastUpdated)
        {
            if (Session.ProjectId.IsNullOrEmpty()) return null;

            // Same flow as the classification fetch, but for the materials endpoint.
            var result = await GetBinary($"client/projects/{Session.ProjectId}/materials/{lastUpdated.ToBinary()}");
            if (!result.Success) return null;

            using var stream = StreamConverter.ToStream(result.Result);
            using var reader = new BinaryReader(stream);
            return MaterialLibraryModifications.Deserialize(reader);
        }

        public static async Task<PropertyLibraryModifications> GetPropertyLibraryModifications(DateTime lastUpdated)
        {
            if (Session.ProjectId.IsNullOrEmpty()) return null;

            // Same flow again, for the properties endpoint.
            var result = await GetBinary($"client/projects/{Session.ProjectId}/properties/{lastUpdated.ToBinary()}");
            if (!result.Success) return null;

            using var stream = StreamConverter.ToStream(result.Result);
            using var reader = new BinaryReader(stream);
            return PropertyLibraryModifications.Deserialize(reader);
        }

        public static async Task<FileListView> ListFiles(string storageUri, string relativePath)
        {
            // Both parameters are escaped with Uri.EscapeDataString, so a '/' in relativePath
            // reaches the server as %2F.
            var result = await Get<FileListView>($"storage/listfiles?storageUri={Uri.EscapeDataString(storageUri)}&relativePath={Uri.EscapeDataString(relativePath)}");
            if (!result.Success) throw new Exception($"{result.Error}, {Token}");
            return result.Success ? result.Result : null;
        }

        public static async Task SaveData(string storageUri, string relativePath, byte[] data)
        {
            // A binary PUT through HandleRequest; failure throws HttpRequestException carrying the
            // error text.
            var result = await Put($"storage/save?storageUri={Uri.EscapeDataString(storageUri)}&relativePath={Uri.EscapeDataString(relativePath)}", data);
            if (!result.Success) throw new HttpRequestException(result.Error);
        }

        public static async Task<InitiateUploadView> InitiateUpload(InitiateUploadProperties properties)
        {
            // Each upload call below throws HttpRequestException on failure instead of returning
            // null.
            var result = await Post<InitiateUploadView>($"storage/initiate-upload", properties);
            if (!result.Success) throw new HttpRequestException(result.Error);
            return result.Result;
        }

        public static async Task<InitiatePartUploadArrayView> InitiatePartsUpload(InitiatePartUploadBatchProperties properties)
        {
            var result = await Post<InitiatePartUploadArrayView>($"storage/initiate-part-upload/batch", properties);
            if (!result.Success) throw new HttpRequestException(result.Error);
            return result.Result;
        }

        public static async Task<InitiateUploadArrayView> InitiateUploadBatch(InitiateUploadBatchProperties properties)
        {
            var result = await Post<InitiateUploadArrayView>($"storage/initiate-upload/batch", properties);
            if (!result.Success) throw new HttpRequestException(result.Error);
            return result.Result;
        }

        public static async Task CompleteUpload(CompleteUploadProperties completeUploadProperties)
        {
            var result = await Post<EmptyView>($"storage/complete-upload", completeUploadProperties);
            if (!result.Success) throw new HttpRequestException(result.Error);
        }

        public static async Task<PlanningLibraryModifications> ImportMSProjectFile(byte[] file)
        {
            // Posts the raw file bytes and deserializes the binary reply; failure yields null.
            var result = await Post("client/planning", file);
            if (!result.Success) return null;
            using var reader = new BinaryReader(StreamConverter.ToStream(result.Result));
            return PlanningLibraryModifications.Deserialize(reader);
        }

        /// <summary>
        /// The JSON helpers pass the request as a delegate so that RetryRequest can issue it a
        /// second time after re-authenticating.
        /// </summary>
        private static Task<JsonHttpResponse<T>> Get<T>(string url)
            => RetryRequest<T>(() => JsonClient.Get<T>(url));

        private static Task<JsonHttpResponse<T>> Post<T>(string url, object data = null)
            => RetryRequest<T>(() => JsonClient.Post<T>(url, data));

        private static Task<JsonHttpResponse<T>> Put<T>(string url, object data = null)
            => RetryRequest<T>(() => JsonClient.Put<T>(url, data));

        /// <summary>
        /// The binary helpers use HandleRequest, which retries on 401 but has no OldVersion check.
        /// </summary>
        private static Task<BinaryHttpResponse> GetBinary(string url)
            => HandleRequest(() => BinaryClient.Get(url));

        private static Task<BinaryHttpResponse> Post(string url, byte[] data)
            => HandleRequest(() => BinaryClient.Post(url, data));

        private static Task<BinaryHttpResponse> Put(string url, byte[] data)
            => HandleRequest(() => BinaryClient.Put(url, data));

        /// <summary>
        /// Runs the request once. An OldVersion error throws immediately. A 401 triggers a sign-in
        /// that ignores the cached token, then one repeat whose result is returned as is, even if
        /// it is again 401.
        /// </summary>
        private static async Task<JsonHttpResponse<T>> RetryRequest<T>(Func<Task<JsonHttpResponse<T>>> request)
        {
            var result = await request();
            // Null-conditional access lets a null response pass through to the return below.
            if (result?.ErrorDetails?.Error == ApiError.OldVersion)
                result.ThrowIfFailed();

            if (result == null || result.StatusCode != HttpStatusCode.Unauthorized)
                return result;

            await RefreshAuthentication(new SignInOptions { IgnoreCache = true });
            return await request();
        }

        private static async Task<BinaryHttpResponse> HandleRequest(Func<Task<BinaryHttpResponse>> request)
        {
            var result = await request();
            if (result == null || result.StatusCode != HttpStatusCode.Unauthorized)
                return result;

            await RefreshAuthentication(new SignInOptions { IgnoreCache = true });
            return await request();
        }

        /// <summary>
        /// Takes the second dot-separated segment, decodes it as base64url, parses it as a JSON
        /// object and returns its email value as text, or null when that key is absent. A string
        /// with no dot throws IndexOutOfRangeException.
        /// </summary>
        public static string GetEmailFromJwt(string jwt)
        {
            string[] tokenComponents = jwt.Split('.');
            var base64Payload = tokenComponents[1];
            var decodedPayload =  ParseBase64WithoutPadding(base64Payload);
            var payload = Encoding.UTF8.GetString(decodedPayload);

            KeyValuePair<string, object> result = Newtonsoft.Json.JsonConvert
                .DeserializeObject<Dictionary<string, object>>(payload)
                .FirstOrDefault(kv => kv.Key == "email");

            return result.Value?.ToString();
        }

        /// <summary>
        /// Turns base64url into base64 and restores the padding it drops: length 6 gets "==" and
        /// length 7 gets "=". A length of 1 modulo 4 is left as is and makes FromBase64String throw.
        /// </summary>
        private static byte[] ParseBase64WithoutPadding(string base64)
        {
            base64 = base64.Replace('-', '+').Replace('_', '/');
            switch (base64.Length % 4)
            {
                case 2: base64 += "=="; break;
                case 3: base64 += "="; break;
            }
            return Convert.FromBase64String(base64);
        }
    }
}
