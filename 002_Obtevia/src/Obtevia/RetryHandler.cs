using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Obtevia
{
    /// <summary>
    /// Sends a request again, up to the given number of retries with the given delay between
    /// attempts, when it fails to reach the server or the server answers with a transient error
    /// (5xx, 408 or 429). Other answers, 4xx included, are returned at once.
    /// </summary>
    public class RetryHandler : DelegatingHandler
    {
        private readonly int _maxRetries;
        private readonly int _delayMs;

        public RetryHandler(int maxRetries, int delayMs) : base(new HttpClientHandler())
        {
            _maxRetries = maxRetries;
            _delayMs = delayMs;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            for (var attempt = 0; ; attempt++)
            {
                HttpResponseMessage response;
                try
                {
                    response = await base.SendAsync(request, cancellationToken);
                }
                catch (HttpRequestException) when (attempt < _maxRetries && !cancellationToken.IsCancellationRequested)
                {
                    await Task.Delay(_delayMs, cancellationToken);
                    continue;
                }

                if (attempt >= _maxRetries || !IsTransient(response.StatusCode))
                    return response;

                response.Dispose();
                await Task.Delay(_delayMs, cancellationToken);
            }
        }

        private static bool IsTransient(HttpStatusCode statusCode)
        {
            return (int)statusCode >= 500 || statusCode == HttpStatusCode.RequestTimeout || statusCode == HttpStatusCode.TooManyRequests;
        }
    }
}
