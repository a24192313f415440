/*
 * Sends requests with JSON bodies over one HttpClient per instance and turns every answer into a
 * JsonHttpResponse rather than throwing. Get, Post and Put only pick the method and pass on to
 * PerformRequest, which serializes the body, joins the base URL and uri, reads the reply and
 * builds the result. Headers set through SetBearerToken and AddHeader go on the client's default
 * headers, so they apply to every request sent after the call.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Obtevia
{
    /// <summary>
    /// HTTP client that sends and reads JSON and reports failures as results instead of
    /// exceptions; the JSON counterpart of BinaryHttpClient.
    /// </summary>
    public class JsonHttpClient : IJsonHttpClient
    {
        private readonly HttpClient _client;
        private readonly string _baseUrl;

        public JsonHttpClient(string baseUrl = "")
        {
            // Every request of this instance passes through the RetryHandler built here with the
            // arguments 5 and 200.
            _client = new HttpClient(new RetryHandler(5, 200));
            // Joined to each uri by plain concatenation, so "/api" and "/items" give "/api/items".
            // With the default empty base, each uri must be absolute by itself or new Uri throws,
            // and that exception is not turned into a result.
            _baseUrl = baseUrl;
        }

        public void SetBearerToken(string token)
        {
            // Replaces any token set before.
            _client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        }

        public void AddHeader(string key, string value)
        {
            // Adding a key that is already present adds a second value instead of replacing the
            // first.
            _client.DefaultRequestHeaders.Add(key, value);
        }

        public Task<JsonHttpResponse<T>> Get<T>(string uri)
        {
            return PerformRequest<T>(HttpMethod.Get, uri);
        }

        public Task<JsonHttpResponse<T>> Post<T>(string uri, object data)
        {
            return PerformRequest<T>(HttpMethod.Post, uri, data);
        }

        public Task<JsonHttpResponse<T>> Put<T>(string uri, object data)
        {
            return PerformRequest<T>(HttpMethod.Put, uri, data);
        }

        /// <summary>
        /// The uri is appended to the base URL as BinaryHttpClient does; a null body sends no
        /// content.
        /// </summary>
        private async Task<JsonHttpResponse<T>> PerformRequest<T>(HttpMethod method, string uri, object data = null)
        {
            using (QLog.TelemetryScope(QLogArea.ObteviaClient, $"JsonHttpClient.PerformRequest.{method}", new() { ["RequestUri"] = uri }))
            {
                try
                {
                    // A null body sends no content. Disposing the response after the body is read
                    // frees the connection.
                    using var response = await _client.SendAsync(new HttpRequestMessage
                    {
                        Content = data != null ? new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json") : null,
                        Method = method,
                        RequestUri = new Uri(_baseUrl + uri),
                    });
                    // Read before the status check so that a failure body can still become
                    // ErrorDetails.
                    var body = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        // Result stays default(T) on failure.
                        return new JsonHttpResponse<T>
                        {
                            Success = false,
                            StatusCode = response.StatusCode,
                            Error = response.ReasonPhrase,
                            ErrorDetails = GetErrorDetails(body)
                        };
                    }

                    // A body that does not parse as T throws a JsonException, which is not caught
                    // below and reaches the caller.
                    return new JsonHttpResponse<T>
                    {
                        Result = JsonConvert.DeserializeObject<T>(body),
                        Success = true,
                        StatusCode = response.StatusCode,
                        Error = response.ReasonPhrase
                    };
                }
                catch (HttpRequestException e)
                {
                    // Only send failures end up here. The 500 is set locally, not sent by the
                    // server, and ErrorDetails stays null, so ThrowIfFailed maps the exception
                    // from this status.
                    return new JsonHttpResponse<T>
                    {
                        Success = false,
                        StatusCode = HttpStatusCode.InternalServerError,
                        Error = "Failed to send request: " + e.Message
                    };
                }
            }
        }

        /// <summary>
        /// Returns null for an empty body, and also for one that is not JSON after logging it, so
        /// that a failed request still yields its status and reason.
        /// </summary>
        private static ErrorView GetErrorDetails(string body)
        {
            if (string.IsNullOrEmpty(body))
                return null;

            try
            {
                return JsonConvert.DeserializeObject<ErrorView>(body);
            }
            catch (JsonException e)
            {
                QLog.LogError()?.Message($"Failed to parse response: {e.Message}");
                return null;
            }
        }
    }
}
