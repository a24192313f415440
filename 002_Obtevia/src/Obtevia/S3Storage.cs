/*
 * Uploads data to an S3-style object store in two steps: an API client supplies upload details
 * (pre-signed URLs, upload ids, part sizes), then the bytes are PUT to those URLs with a
 * Content-MD5 header. WriteData sends one file directly. Staged writes are queued as key/content
 * pairs and drained in batches of up to 200 by one background task, which AwaitAllStagedWrites
 * joins before it resets the progress counters. Large files are split into parts, uploaded
 * concurrently and then completed with their ETags. Static semaphores shared by all instances cap
 * concurrent completion calls and PUTs, and one cancellation source stops work between steps.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Obtevia
{
    /// <summary>
    /// Progress snapshot raised after each staged upload finishes; TotalWrites counts the items
    /// staged since the last AwaitAllStagedWrites.
    /// </summary>
    public class S3WriteProgressEventArgs : EventArgs
    {
        public int FinishedWrites { get; set; }
        public int TotalWrites { get; set; }
    }
    
    public class S3Storage : IDataStorage
    {
        /// <summary>
        /// Raised from background upload tasks, possibly on several threads at once; each call is
        /// serialized by locking on the delegate.
        /// </summary>
        public event EventHandler<S3WriteProgressEventArgs> WriteProgress;

        private readonly StorageUri _storageUri;
        private readonly HttpClient _httpClient;

        //used for tracking staged progress
        private int _finishedWrites = 0;
        /// <summary>
        /// _finishedWrites is raised with Interlocked from concurrent upload tasks;
        /// AwaitAllStagedWrites zeroes both counters.
        /// </summary>
        private int _totalWrites = 0;

        //used for canelling Uploads
        private readonly CancellationTokenSource _cancellationTokenSource;

        //Concurrency
        private static readonly SemaphoreSlim _concurrentApiRequests = new SemaphoreSlim(5);
        /// <summary>
        /// Both limits are static, so at most 5 completion calls and 100 PUTs run at once across
        /// all instances in the process.
        /// </summary>
        private static readonly SemaphoreSlim _concurrentUploadDataRequests = new SemaphoreSlim(100);

        /// <summary>
        /// Each entry's key already includes the blob path prefix, so the batch code uses it as is.
        /// </summary>
        private readonly ConcurrentQueue<(string, byte[])> _stagedData = new ConcurrentQueue<(string, byte[])>();
        /// <summary>
        /// The one background loop that drains _stagedData; UploadInBatches hands it back instead
        /// of starting a second loop while it runs.
        /// </summary>
        private Task _ongoingBatchUpload;
        private const int _batchSize = 200;

        public S3Storage(StorageUri storageUri)
        {
            _storageUri = storageUri;

            // The handler is passed with disposeHandler false, so disposing this client leaves the
            // handler alive. The ten-minute timeout applies to each request, including large PUTs.
            _httpClient = new HttpClient(new RetryHandler(8, 500), false)
            {
                Timeout = TimeSpan.FromMinutes(10)
            };
            // Asks the server to close each connection after its response instead of keeping it
            // alive.
            _httpClient.DefaultRequestHeaders.ConnectionClose = true;

            _cancellationTokenSource = new CancellationTokenSource();
        }

        #region IDataStorage

        public string BasePath => _storageUri.Uri.ToString();

        public bool IsInitialized { get; private set; }

        public string GetFullPath(string relativePath, bool pathToDataCache = false)
        {
            return _storageUri.GetFullPath(relativePath);
        }

        #endregion

        #region IDataStorage
        /// <summary>
        /// Nothing is prepared remotely: the call only sets the flag, and the result is always
        /// true.
        /// </summary>
        public Task<bool> Initialize(bool emptyBasePath = false)
        {
            IsInitialized = true;
            return Task.FromResult(true);
        }
        #endregion

        public async Task WriteData(string relativePath, string content)
        {
            await WriteData(relativePath, Encoding.UTF8.GetBytes(content));
        }

        /// <summary>
        /// Direct, unstaged upload. The blob path's trailing slashes are trimmed so exactly one
        /// slash joins it to the formatted relative path. The MD5 is computed once and used both in
        /// the initiate call and in the PUT header.
        /// </summary>
        public async Task WriteData(string relativePath, byte[] content)
        {
            var key = _storageUri.BlobPath.TrimEnd('/') + "/" + QPath.FormatSlashes(relativePath);
            var md5Hash = GetMD5Hash(content);

            var initiateUploadView = await ApiClient.InitiateUpload(new InitiateUploadProperties
            {
                Key = key,
                FileSize = content.Length,
                MD5Hash = md5Hash
            });

            await UploadData(content, md5Hash, initiateUploadView);
        }

        public void StageDataForWrite(string relativePath, string content)
        {
            StageDataForWrite(relativePath, Encoding.UTF8.GetBytes(content));
        }

        /// <summary>
        /// The returned batch task is not awaited here; AwaitAllStagedWrites picks it up later.
        /// </summary>
        public void StageDataForWrite(string relativePath, byte[] content)
        {
            _totalWrites++;
            var key = _storageUri.BlobPath.TrimEnd('/') + "/" + QPath.FormatSlashes(relativePath);
            _stagedData.Enqueue((key, content));

            // Items staged while a batch loop is already running are still sent, because that loop
            // keeps going until the queue is empty.
            if (_stagedData.Count == _batchSize)
                UploadInBatches();
        }

        /// <summary>
        /// Resets both counters even after a cancellation. Any other exception propagates and
        /// leaves the counters as they were.
        /// </summary>
        public async Task AwaitAllStagedWrites()
        {
            try
            {
                await UploadInBatches();
                Console.WriteLine($"Uploaded {_finishedWrites} files. ");
            }
            catch (OperationCanceledException)
            {
                Console.WriteLine("Upload was cancelled. ");
            }

            _totalWrites = 0;
            _finishedWrites = 0;
        }

        /// <summary>
        /// Holds the queue lock, so two callers cannot both start a loop.
        /// </summary>
        private Task UploadInBatches()
        {
            lock (_stagedData)
            {
                // An empty queue wins even over a faulted earlier run, which is then not reported
                // again.
                if (!_stagedData.Any())
                    return Task.CompletedTask;
                // A running, faulted or cancelled task is returned rather than replaced, so the
                // awaiting caller sees its outcome. Only a successfully finished run makes way for
                // a new loop.
                if (_ongoingBatchUpload is { } task && (!task.IsCompleted || task.IsFaulted || task.IsCanceled))
                    return _ongoingBatchUpload;

                _ongoingBatchUpload = Task.Run(async () =>
                {
                    //continue to upload as long as there is data left in queue
                    while (_stagedData.Count > 0)
                        await ExecuteBatchUpload(GetNextBatchFromQueue());
                });

                return _ongoingBatchUpload;
            }
        }

        /// <summary>
        /// Takes at most 200 items and computes each item's MD5 here; a failed TryDequeue just
        /// makes the batch smaller. For example, 450 queued items leave in batches of 200, 200 and
        /// 50 over the loop's passes.
        /// </summary>
        private List<(string, byte[], string)> GetNextBatchFromQueue()
        {
            var batch = new List<(string, byte[], string)>();

            var count = _stagedData.Count > _batchSize ? _batchSize : _stagedData.Count;
            for (var i = 0; i < count; i++)
            {
                if (_stagedData.TryDequeue(out var data))
                    batch.Add((data.Item1, data.Item2, GetMD5Hash(data.Item2)));
            }

            return batch;
        }

        /// <summary>
        /// One API call initiates the whole batch, and the responses are matched back to the data
        /// by key. ToDictionary throws on duplicate keys in the response, and a key missing from it
        /// makes the lookup throw. All files of the batch then upload concurrently, limited by the
        /// PUT semaphore.
        /// </summary>
        private async Task ExecuteBatchUpload(IReadOnlyCollection<(string key, byte[] data, string md5Hash)> batch)
        {
            var batchUploads = await ApiClient.InitiateUploadBatch(new InitiateUploadBatchProperties
            {
                Files = batch.Select(x => new InitiateUploadProperties
                {
                    Key = x.key,
                    FileSize = x.data.Length,
                    MD5Hash = x.md5Hash
                }).ToArray()
            });

            // The check sits after the initiate call and before any data is sent.
            _cancellationTokenSource.Token.ThrowIfCancellationRequested();

            var lookup = batchUploads.Uploads.ToDictionary(x => x.Key);

            await Task.WhenAll(batch
                .Select(data => UploadStagedData(data.data, data.md5Hash, lookup[data.key]))
                .ToList());
        }

        /// <summary>
        /// Only staged uploads count toward progress; direct WriteData calls never raise
        /// WriteProgress.
        /// </summary>
        private async Task UploadStagedData(byte[] content, string md5Hash, InitiateUploadView initiateUploadView)
        {
            await UploadData(content, md5Hash, initiateUploadView);

            Interlocked.Increment(ref _finishedWrites);
            // The values read may already include increments made by other tasks.
            if (WriteProgress != null)
                lock (WriteProgress)
                {
                    WriteProgress?.Invoke(this, new S3WriteProgressEventArgs
                    {
                        FinishedWrites = _finishedWrites,
                        TotalWrites = _totalWrites
                    });
                }
        }

        /// <summary>
        /// The source is never recreated, so after Cancel every later check on this instance
        /// throws. The checks sit between batch and multipart steps, not inside a running PUT.
        /// </summary>
        public void Cancel()
        {
            _cancellationTokenSource.Cancel();
        }

        private async Task UploadData(byte[] content, string md5Hash, InitiateUploadView resp)
        {
            try
            {
                if (resp.IsMultiPartUpload)
                {
                    // Parts are numbered from 1 and cut at multiples of PartSize; only the last
                    // part may be shorter.
                    var currentOffset = 0;
                    var remaining = content.Length;
                    var partLength = Math.Min(resp.PartSize, content.Length);
                    Dictionary<int, (int partNumber, byte[] data, string MD5Hash)> parts =
                        new Dictionary<int, (int, byte[], string)>();

                    //partNumbers start from 1!
                    var partNumber = 1;
                    // With 25 MB of content and a PartSize of 10 MB: part 1 covers 0-10, offset 10
                    // leaves 15 so part 2 covers 10-20, offset 20 leaves 5 so part 3 is 5 bytes
                    // long, and offset 30 leaves -5, which ends the loop.
                    while (remaining > 0)
                    {
                        _cancellationTokenSource.Token.ThrowIfCancellationRequested();
                        
                        var part = new byte[partLength];
                        Array.Copy(content, currentOffset, part, 0, partLength);
                        parts.Add(partNumber, (partNumber, part, GetMD5Hash(part)));

                        partNumber++;
                        currentOffset += resp.PartSize;
                        remaining = content.Length - currentOffset;
                        partLength = remaining > resp.PartSize ? resp.PartSize : remaining;
                    }

                    // One API call returns a pre-signed URL for every part; each part is sent with
                    // its own number and MD5.
                    var initiateMultiUploadResp = await ApiClient.InitiatePartsUpload(
                        new InitiatePartUploadBatchProperties
                        {
                            Key = resp.Key,
                            UploadId = resp.UploadId,
                            Parts = parts.Select(x => new InitiatePartUploadProperties
                                {
                                    PartNumber = x.Value.partNumber,
                                    MD5Hash = x.Value.MD5Hash
                                })
                                .ToArray()
                        });

                    var tasks = new List<Task<(int partNumber, string ETag)>>();
                    foreach (var part in initiateMultiUploadResp.Parts)
                    {
                        _cancellationTokenSource.Token.ThrowIfCancellationRequested();

                        // Parts are looked up by the number the server returns, so the response
                        // may list them in any order. An unknown number throws
                        // KeyNotFoundException.
                        var source = parts[part.PartNumber];
                        tasks.Add(UploadPart(part.PartNumber, part.PreSignedUploadUri, source.data, source.MD5Hash));
                    }

                    // WhenAll keeps task order, and each result carries its part number and ETag
                    // for the completion call.
                    var result = await Task.WhenAll(tasks);

                    _cancellationTokenSource.Token.ThrowIfCancellationRequested();
                    // finish upload at server


                    await _concurrentApiRequests.WaitAsync();
                    try
                    {
                        _cancellationTokenSource.Token.ThrowIfCancellationRequested();
                        await ApiClient.CompleteUpload(new CompleteUploadProperties
                        {
                            Key = resp.Key,
                            UploadId = resp.UploadId,
                            BucketName = resp.BucketName,
                            Parts = result.Select(x => new PartProperties { ETag = x.ETag, PartNumber = x.partNumber })
                                .ToArray()
                        });
                    }
                    finally
                    {
                        _concurrentApiRequests.Release();
                    }

                    return;
                }

                // A single-part upload is one PUT of the whole content with the hash already
                // computed, and it runs no cancellation check first.
                await ExecuteUpload(resp.PreSignedUploadUri, content, md5Hash, false);
            }
            catch (Exception ex)
            {
                // Every failure is logged with the upload key and id and then rethrown unchanged,
                // OperationCanceledException included.
                QLog.LogError()?.Message(
                    $"{(resp.IsMultiPartUpload ? "Multipart " : "")}Upload for {resp.Key} with id {resp.UploadId} with {content.Length} bytes failed: {ex.Message}\n{ex.StackTrace}");
                throw;
            }
        }

        /// <summary>
        /// The ETag is returned in the header's string form, quotes included, or as null when the
        /// response has none.
        /// </summary>
        private async Task<(int, string)> UploadPart(int partNumber, string preSignedUri, byte[] data, string md5Hash)
        {
            try
            {
                var response = await ExecuteUpload(preSignedUri, data, md5Hash, true);
                return (partNumber, response.Headers.ETag?.ToString());
            }
            catch (Exception ex)
            {
                QLog.LogError()?.Message(
                    $"Upload of part {partNumber} with {data.Length} bytes to {preSignedUri} failed: {ex.Message}\n{ex.StackTrace}");
                throw;
            }
        }

        /// <summary>
        /// Base64 of the 16-byte MD5 digest, which is the form the Content-MD5 header uses.
        /// </summary>
        private string GetMD5Hash(byte[] data)
        {
            using var md5 = MD5.Create();
            return Convert.ToBase64String(md5.ComputeHash(data));
        }

        /// <summary>
        /// Every PUT, whole file or part, holds one of the 100 slots until the request ends.
        /// </summary>
        private async Task<HttpResponseMessage> ExecuteUpload(string uri, byte[] data, string md5Hash, bool isPart)
        {
            //limit the number of concurrent requests at server without blocking.
            await _concurrentUploadDataRequests.WaitAsync();
            try
            {
                HttpRequestMessage requestMessage;
                try
                {
                    requestMessage = new HttpRequestMessage(HttpMethod.Put, uri);
                    // Only whole-file uploads get the storage-class header; parts are sent without
                    // it.
                    if (!isPart)
                    {
                        requestMessage.Headers.Add("x-amz-storage-class", "INTELLIGENT_TIERING");
                    }
                    requestMessage.Content = new ByteArrayContent(data);
                    requestMessage.Content.Headers.Add("Content-MD5", md5Hash);
                    // A non-success status throws HttpRequestException. A timeout surfaces as
                    // TaskCanceledException and is rethrown below as HttpRequestException.
                    var response = await _httpClient.SendAsync(requestMessage);

                    //quit further execution if http request didn't succeed
                    response.EnsureSuccessStatusCode();

                    return response;
                }
                catch (HttpRequestException ex)
                {
                    QLog.LogError()?.Message(
                        $"Upload of {data.Length} bytes to uri {uri} failed: {ex.Message}\n{ex.StackTrace}");
                    throw;
                }
                catch (TaskCanceledException ex)
                {
                    QLog.LogError()?.Message($"request to uri failed: {ex.Message}\n{ex.StackTrace}");
                    //Keep in line with the expectation of the above functions, and throw a HttpRequestException
                    throw new HttpRequestException($"request to uri was cancelled, timeout?", ex);
                }
            }
            finally
            {
                //release the semaphore just at the end
                _concurrentUploadDataRequests.Release();
            }
        }
    }
}
