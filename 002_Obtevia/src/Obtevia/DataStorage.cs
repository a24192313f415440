/*
 * Chooses an IDataStorage for a base path: a path starting with "http" goes to the caller-supplied
 * factory, any other to a disk storage. Either one is returned only if its Initialize call reports
 * true.
 */
using System;
using System.Threading.Tasks;

namespace Obtevia
{
    public static class DataStorage
    {
        /// <summary>
        /// Must be set before any http path is requested; it receives the whole base path.
        /// </summary>
        public static Func<string, IDataStorage> CustomHttpDataStorage;

        public static async Task<IDataStorage> For(string basePath, bool emptyBasePath = false)
        {
            // The check is case-sensitive and also matches "https".
            if (basePath.StartsWith("http"))
            {
                if (CustomHttpDataStorage == null)
                    throw new AccessViolationException(
                        "You can't store data in random internet addresses. Specify the correct CustomHttpDataStorage in the calling code.");
                var webStorage = CustomHttpDataStorage(basePath);
                // A false from Initialize gives null instead of an exception, so callers must
                // check the result.
                return await webStorage.Initialize(emptyBasePath) ? webStorage : null;
            }

            var diskstorage = new DiskDataStorage(basePath);
            return await diskstorage.Initialize(emptyBasePath) ? diskstorage : null;
        }
    }
}
