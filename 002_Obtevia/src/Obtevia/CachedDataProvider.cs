/*
 * Wraps another IDataProvider with an on-disk cache directory, storing each fetched file under a
 * name flattened from its full path. Files listed as mutable are fetched from the wrapped provider
 * first and fall back to the cached copy only when that fetch throws. All other files are served
 * from disk once cached. Cache writes run on background tasks, and a file is recorded in
 * _filesInCache, under its own lock, only after its write finishes. Listing and paths are
 * delegated to the inner provider, while prefetching and cancellation do nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia
{
    public class CachedDataProvider : IDataProvider
    {
        private readonly IDataProvider _dataProvider;
        private readonly string _cachePath;
        /// <summary>
        /// Keyed by relative path exactly as callers pass it, and matched against relativePath in
        /// GetDataByteArray.
        /// </summary>
        private readonly HashSet<string> _mutableFiles;
        /// <summary>
        /// Holds full cache file paths in the same Path.Combine(_cachePath, ...) form used for
        /// lookups, seeded from files already on disk at construction.
        /// </summary>
        private readonly HashSet<string> _filesInCache;

        public CachedDataProvider(IDataProvider dataProvider, string cachePath, IEnumerable<string> mutableFiles)
        {
            _dataProvider = dataProvider;
            _cachePath = cachePath;
            _mutableFiles = new HashSet<string>(mutableFiles);
            if (!Directory.Exists(cachePath))
            {
                Directory.CreateDirectory(cachePath);
                _filesInCache = new HashSet<string>();
            }
            else
            {
                _filesInCache = new HashSet<string>(Directory.EnumerateFiles(cachePath));
            }
        }

        public string BasePath => _dataProvider.BasePath;

        public async Task<byte[]> GetDataByteArray(string relativePath)
        {
            var fullPath = GetFullPath(relativePath);

            var endOfPath =  fullPath.IndexOf('?');
            var filename = endOfPath > -1 ? fullPath.Substring(0, endOfPath) : fullPath;
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                filename = filename.Replace(c, '_');
            }

            var cacheFile = Path.Combine(_cachePath, filename);
            // Mutable files are refetched on every call, so a fresh copy wins over the cache.
            if (_mutableFiles.Contains(relativePath))
            {
                try
                {
                    var data = await _dataProvider.GetDataByteArray(relativePath);
                    // The write is fire-and-forget. Its exceptions are not observed, and the data
                    // is returned before the file exists.
                    _ = Task.Run(() =>
                    {
                        File.WriteAllBytes(cacheFile, data);
                        lock (_filesInCache) { _filesInCache.Add(cacheFile); }
                    });
                    
                    return data;
                }
                catch (Exception)
                {
                    // A failed fetch falls back to the last recorded cached copy; with none, the
                    // original exception is rethrown.
                    if (IsInCache(cacheFile))
                    {
                        return File.ReadAllBytes(cacheFile);
                    }
                    
                    throw;
                }
            }

            // Immutable files are served from disk as soon as they are recorded in the set.
            if (IsInCache(cacheFile))
            {
                return File.ReadAllBytes(cacheFile);
            }

            {
                var data = await _dataProvider.GetDataByteArray(relativePath);
                _ = Task.Run(() =>
                {
                    File.WriteAllBytes(cacheFile, data);
                    lock (_filesInCache) { _filesInCache.Add(cacheFile); }
                });
                
                return data;
            }
        }

        /// <summary>
        /// Consults only the in-memory set, not the disk itself.
        /// </summary>
        private bool IsInCache(string cacheFile)
        {
            lock (_filesInCache)
            {
                return _filesInCache.Contains(cacheFile);
            }
        }

        /// <summary>
        /// Always loads the whole file into memory before handing out the stream.
        /// </summary>
        public async Task<Stream> GetData(string relativePath)
        {
            return new MemoryStream(await GetDataByteArray(relativePath));
        }

        public string GetFullPath(string relativePath)
        {
            return _dataProvider.GetFullPath(relativePath);
        }

        /// <summary>
        /// Returns a check that is already true, since nothing is prefetched.
        /// </summary>
        public Func<bool> PreFetch(string relativePath)
        {
            return () => true;
        }

        public void CancelAllRequests()
        {
        }

        public Task<IEnumerable<string>> ListFiles(string relativePath = "")
        {
            return _dataProvider.ListFiles(relativePath);
        }

        /// <summary>
        /// Wraps this caching instance rather than the inner provider.
        /// </summary>
        public IDataProvider SubDataProvider(string relativePath)
        {
            return new WrappedSubDataProvider(this, relativePath);
        }
    }
}
