using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Obtevia
{
    /// <summary>
    /// Wraps a data provider so that each path is fetched at most once on the thread pool, and
    /// shares the pending task between PreFetch and GetDataByteArray.
    /// </summary>
    public class ThreadedPrefetchDataProvider : IDataProvider
    {
        private IDataProvider _dataProvider;

        public string BasePath => _dataProvider.BasePath;

        public string GetFullPath(string relativePath)
        {
            return _dataProvider.GetFullPath(relativePath);
        }

        private ConcurrentDictionary<string, Task<byte[]>> _prefetched = new ConcurrentDictionary<string, Task<byte[]>>();

        public ThreadedPrefetchDataProvider(IDataProvider dataProvider)
        {
            _dataProvider = dataProvider;
        }

        public async Task<byte[]> GetDataByteArray(string relativePath)
        {
            try
            {
                // Calls GetDataFunc, which starts the fetch here if nothing prefetched this path.
                var getData = GetDataFunc(relativePath);

                // Polls and yields instead of blocking, so the calling context is not held while
                // the pool task runs.
                while (!getData().IsCompleted)
                    await TaskYielder.Yield(false); //wait for prefetch to complete, do not resume on main 

                return await getData();
            }
            finally
            {
                //clear up memory after the request has been completed once. 
                _prefetched.TryRemove(relativePath, out var _);
            }
        }


        public async Task<Stream> GetData(string relativePath)
        {
            return (await GetDataByteArray(relativePath)).ToStream();
        }

        /// <summary>
        /// Return a function that evaluates if the requested data is now present locally. 
        /// If it's not, polling repeatedly calling the function is needed. This mechanism allows working around
        /// javascrips lack of threaded async/await
        /// </summary>
        /// <param name="relativePath"></param>
        /// <returns></returns>
        protected Func<Task<byte[]>> GetDataFunc(string relativePath)
        {
            //is the task already in prefetched
            if (!_prefetched.TryGetValue(relativePath, out var getDataTask))
                getDataTask = _prefetched[relativePath] = Task.Run(async () => await _dataProvider.GetDataByteArray(relativePath));

            // The returned function always hands back the same task captured here.
            return () => getDataTask;
        }

        public IDataProvider SubDataProvider(string relativePath)
        {
            return new WrappedSubDataProvider(this, relativePath);
        }

        public Func<bool> PreFetch(string relativePath)
        {
            var dataFunc = GetDataFunc(relativePath);
            return () => dataFunc().IsCompleted;
        }

        public void CancelAllRequests()
        {
            // Only forgets the pending tasks; fetches already running on the pool are not stopped.
            _prefetched.Clear();
        }

        public Task<IEnumerable<string>> ListFiles(string relativePath = "")
        {
            return _dataProvider.ListFiles(relativePath);
        }
    }
}
