/*
 * Sends HTTP GET, POST and PUT requests with raw byte bodies and reports each outcome as a
 * BinaryHttpResponse instead of throwing on failure status codes. Every request goes through one
 * HttpClient built over a RetryHandler, with the base URL prefixed to each relative URI. Headers
 * set through SetBearerToken or AddHeader sit on the client's default headers, so they apply to
 * all later requests. Error responses carry the reason phrase and, when the body is JSON, a parsed
 * ErrorView. An HttpRequestException becomes a locally made 500 response holding the exception
 * message.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Obtevia
{
    public class BinaryHttpClient : IBinaryHttpClient
    {
        private readonly HttpClient _client;
        private readonly string _baseUrl;

        /// <summary>
        /// With the default empty base URL, callers must pass absolute URIs, since the base and the
        /// URI are joined as plain strings.
        /// </summary>
        public BinaryHttpClient(string baseUrl = "")
        {
            _client = new HttpClient(new RetryHandler(5, 200));
            _baseUrl = baseUrl;
        }

        public bool HasBearerToken()
        {
            return _client.DefaultRequestHeaders.Authorization != null;
        }

        public void SetBearerToken(string token)
        {
            // Replaces any earlier Authorization value on the shared default headers, so every
            // later request carries it.
            _client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        }

        public void AddHeader(string key, string value)
        {
            // DefaultRequestHeaders.Add appends rather than replaces, so adding the same key twice
            // sends both values.
            _client.DefaultRequestHeaders.Add(key, value);
        }

        public async Task<BinaryHttpResponse> Get(string uri)
        {
            return await PerformRequest(HttpMethod.Get, uri);
        }

        public async Task<BinaryHttpResponse> Post(string uri, byte[] data)
        {
            return await PerformRequest(HttpMethod.Post, uri, data);
        }

        public async Task<BinaryHttpResponse> Put(string uri, byte[] data)
        {
            return await PerformRequest(HttpMethod.Put, uri, data);
        }

        private async Task<BinaryHttpResponse> PerformRequest(HttpMethod method, string uri, byte[] data = null)
        {
            using (var scope = QLog.TelemetryScope(QLogArea.ObteviaClient, $"BinaryHttpClient.PerformRequest.{method}", new() { ["RequestUri"] = uri }))
            {
                try
                {
                    using var response = await _client.SendAsync(new HttpRequestMessage
                    {
                        Content = data != null ? new ByteArrayContent(data) : null,
                        Method = method,
                        RequestUri = new Uri(_baseUrl + uri),
                    });
                    // Non-success responses skip reading the body as bytes and instead try to
                    // parse it as an ErrorView.
                    if (!response.IsSuccessStatusCode)
                    {
                        return new BinaryHttpResponse
                        {
                            Result = null,
                            Success = response.IsSuccessStatusCode,
                            StatusCode = response.StatusCode,
                            Error = response.ReasonPhrase,
                            ErrorDetails = await GetErrorDetails(response)
                        };
                    }
                
                    return new BinaryHttpResponse
                    {
                        Result = await response.Content.ReadAsByteArrayAsync(),
                        Success = response.IsSuccessStatusCode,
                        StatusCode = response.StatusCode,
                        Error = response.ReasonPhrase
                    };
                }
                catch (HttpRequestException e)
                {
                    // Only HttpRequestException is mapped here; other exceptions, such as a task
                    // cancellation on timeout, propagate. The 500 status is set here and was not
                    // received from the server.
                    return new BinaryHttpResponse
                    {
                        Result = null,
                        Success = false,
                        StatusCode = HttpStatusCode.InternalServerError,
                        Error = "Failed to send request: " + e.Message
                    };
                }
            }
        }

        private static async Task<ErrorView> GetErrorDetails(HttpResponseMessage response)
        {
            // A known zero length returns null without reading the body; an unknown (null) length
            // still attempts parsing.
            if (response.Content.Headers.ContentLength == 0)
            {
                return null;
            }

            try
            {
                return JsonConvert.DeserializeObject<ErrorView>(await response.Content.ReadAsStringAsync());
            }
            catch (JsonReaderException e)
            {
                // Malformed JSON is logged and yields null ErrorDetails, and the caller still gets
                // the failure response.
                QLog.LogError()?.Message($"Failed to parse response: {e.Message}");
                return null;
            }
        }
    }
}
