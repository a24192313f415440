/*
 * Serves files from a local directory through the IDataProvider interface, resolving each relative
 * path against BasePath with Path.Combine. Reads finish synchronously inside the async methods,
 * and prefetching and cancellation do nothing.
 */
using Obtevia.Utils;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia
{
    public class DiskDataProvider : IDataProvider
    {
        public string BasePath { get; }

        public DiskDataProvider(string basePath)
        {
            BasePath = basePath;
        }

        public string GetFullPath(string relativePath)
        {
            // An absolute relativePath makes Path.Combine ignore BasePath.
            return Path.Combine(BasePath, relativePath);
        }

        public IDataProvider SubDataProvider(string relativePath)
        {
            return new WrappedSubDataProvider(this, relativePath);
        }

        public async Task<Stream> GetData(string relativePath)
        {
            // The caller owns the returned FileStream and must dispose it.
            return File.OpenRead(GetFullPath(relativePath));
        }

        public async Task<byte[]> GetDataByteArray(string relativePath)
        {
            return File.ReadAllBytes(GetFullPath(relativePath));
        }

        public Func<bool> PreFetch(string relativePath)
        {
            return () => true;
        }

        public void CancelAllRequests()
        {
        }

        public Task<System.Collections.Generic.IEnumerable<string>> ListFiles(string relativePath = "")
        {
            var responseDir = GetFullPath(relativePath);
            if (!Directory.Exists(responseDir))
            {
                // A missing directory yields an empty list rather than an exception.
                return Task.FromResult(Enumerable.Empty<string>());
            }
            else
            {
                // Returns bare names of top-level files only; subdirectories are not included.
                return Task.FromResult(Directory.GetFiles(responseDir).Select(p => Path.GetFileName(p)));
            }

        }
    }
}
