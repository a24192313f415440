using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Obtevia
{
    /// <summary>
    /// A place model data is read from (a folder on disk, a web storage), addressed by paths
    /// relative to BasePath.
    /// </summary>
    public interface IDataProvider
    {
        string BasePath { get; }

        string GetFullPath(string relativePath);

        /// <summary>
        /// A provider reading below relativePath of this one.
        /// </summary>
        IDataProvider SubDataProvider(string relativePath);

        Task<Stream> GetData(string relativePath);

        Task<byte[]> GetDataByteArray(string relativePath);

        /// <summary>
        /// Starts fetching relativePath ahead of its use; the function tells whether the data has
        /// arrived.
        /// </summary>
        Func<bool> PreFetch(string relativePath);

        void CancelAllRequests();

        Task<IEnumerable<string>> ListFiles(string relativePath = "");
    }
}
