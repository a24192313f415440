/*
 * Base class that loads a T by reading a stream from an IDataProvider and passing it to a
 * conversion function; subclasses implement fetching, prefetching and cancellation.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace Obtevia
{
    public abstract class ObjectProvider<T> where T : class
    {
        protected readonly IDataProvider dataProvider;
        private readonly Func<Stream, Task<T>> _fromStream;

        protected ObjectProvider(IDataProvider dataProvider, Func<Stream, Task<T>> fromStream)
        {
            this.dataProvider = dataProvider;
            _fromStream = fromStream;
        }

        protected async Task<T> GetDataImplementation(string relativePath)
        {
            // The stream is disposed once conversion completes, so fromStream must finish reading
            // it before its task ends.
            using var stream = await dataProvider.GetData(relativePath);
            return await _fromStream(stream);
        }

        public abstract Task<T> GetObject(string relativePath);

        public abstract Func<bool> PreFetch(string relativePath);

        public abstract void CancelAllPrefetching();
    }
}
