/*
 * Fetches files over HTTP for the IDataProvider interface, resolving relative paths through a
 * StorageUri built from the base path. All instances share one static HttpClient with a
 * RetryHandler and a 100-second timeout. A static semaphore caps in-flight downloads at 50 across
 * all instances. Each download is read fully into memory and counted in StatMonitor, and any
 * failure is rethrown as an ArgumentException carrying the URL and the original exception text.
 * Listing goes through ApiClient, while prefetching and cancellation do nothing.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Obtevia
{
    public class HttpClientDataProvider : IDataProvider
    {
        private static HttpClient _httpClient;
        private StorageUri StorageUri { get; set; }
        private static readonly SemaphoreSlim _concurrentRequestsSemaphore = new SemaphoreSlim(50);
        public string BasePath { get; }

        public string GetFullPath(string relativePath)
        {
            return StorageUri.GetFullPath(relativePath);
        }

        static HttpClientDataProvider()
        {
            // Passing false keeps the handler alive even if the client is disposed.
            _httpClient = new HttpClient(new RetryHandler(5, 200), false)
            {
                Timeout = TimeSpan.FromSeconds(100)
            };
            // Raises the process-wide default connection limit for every host.
            System.Net.ServicePointManager.DefaultConnectionLimit = int.MaxValue;
        }

        public HttpClientDataProvider(string basePath)
        {
            StorageUri = new StorageUri(basePath);
            BasePath = StorageUri.Uri.ToString();
        }

        public IDataProvider SubDataProvider(string relativePath)
        {
            return new WrappedSubDataProvider(this, relativePath);
        }

        public async Task<byte[]> GetDataByteArray(string relativePath)
        {
            byte[] data = null;
            // The semaphore is held for the whole download, including reading the body, and the
            // finally below releases it even on failure.
            await _concurrentRequestsSemaphore.WaitAsync();
            try
            {
                var response = await _httpClient.GetAsync(GetFullPath(relativePath),
                    HttpCompletionOption.ResponseHeadersRead);
                // Throws on a non-success status, which the catch below turns into an
                // ArgumentException.
                response.EnsureSuccessStatusCode();
                try
                {
                    if (response.Content != null)
                    {
                        data = await response.Content.ReadAsByteArrayAsync();
                    }
                }
                finally
                {
                    response.Dispose();
                }
            }
            catch (Exception e)
            {
                // Every failure, including timeouts and bad status codes, surfaces as
                // ArgumentException with the inner exception flattened into the message.
                throw new ArgumentException($"Could not find blob {GetFullPath(relativePath)}\n{e}");
            }
            finally
            {
                _concurrentRequestsSemaphore.Release();
            }
            // Records the downloaded length after the semaphore has been released.
            StatMonitor.Instance.WebRequestBytesStat.AddBytes(0,data.Length);
            return data;
        }


        public async Task<Stream> GetData(string relativePath)
        {
            return new MemoryStream(await GetDataByteArray(relativePath));
        }

        public Func<bool> PreFetch(string relativePath)
        {
            return () => true;
        }

        public void CancelAllRequests()
        {
            
        }

        public async Task<System.Collections.Generic.IEnumerable<string>> ListFiles(string relativePath = "")
        {
            return (await ApiClient.ListFiles(StorageUri.ToString(), relativePath)).Files;
        }
    }
}
