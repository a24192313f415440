/*
 * Presents a subfolder of another IDataProvider as a root of its own by joining a fixed subfolder
 * path in front of every relative path with QPath.Combine before delegating. Nesting works by
 * wrapping this instance, so the prefixes stack: sub "a" then sub "b" reads "x" through
 * Combine("a", Combine("b", "x")).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Obtevia
{
    public class WrappedSubDataProvider : IDataProvider
    {
        private readonly IDataProvider _dataProvider;
        private readonly string _relativePath;

        public WrappedSubDataProvider(IDataProvider dataProvider, string relativePath)
        {
            _dataProvider = dataProvider;
            _relativePath = relativePath;
        }

        /// <summary>
        /// The inner provider's base with the subfolder joined on.
        /// </summary>
        public string BasePath => QPath.Combine(_dataProvider.BasePath, _relativePath);

        public async Task<Stream> GetData(string relativePath)
        {
            return await _dataProvider.GetData(QPath.Combine(_relativePath, relativePath));
        }

        public async Task<byte[]> GetDataByteArray(string relativePath)
        {
            return await _dataProvider.GetDataByteArray(QPath.Combine(_relativePath, relativePath));
        }

        public string GetFullPath(string relativePath)
        {
            return _dataProvider.GetFullPath(QPath.Combine(_relativePath, relativePath));
        }

        public Func<bool> PreFetch(string relativePath)
        {
            return _dataProvider.PreFetch(QPath.Combine(_relativePath, relativePath));
        }

        /// <summary>
        /// Not limited to the subfolder: this cancels every request of the wrapped provider,
        /// including those made through sibling wrappers.
        /// </summary>
        public void CancelAllRequests()
        {
            _dataProvider.CancelAllRequests();
        }

        public Task<IEnumerable<string>> ListFiles(string relativePath = "")
        {
            // The listing path is passed on with the subfolder prefix, like the other
            // members.
            return _dataProvider.ListFiles(QPath.Combine(_relativePath, relativePath));
        }

        /// <summary>
        /// The new wrapper adds its own prefix and then passes the call through this one.
        /// </summary>
        public IDataProvider SubDataProvider(string relativePath)
        {
            return new WrappedSubDataProvider(this, relativePath);
        }
    }
}
