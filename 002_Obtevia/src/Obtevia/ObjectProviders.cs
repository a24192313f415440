using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Obtevia
{
    /// <summary>
    /// Factory for object providers that turn a data provider's streams into cached objects of type
    /// T.
    /// </summary>
    public static class ObjectProviders
    {
        public static ObjectProvider<T> FromStream<T>(IDataProvider dataProvider, Func<Stream, Task<T>> fromStream,
            bool multithreaded = false)
            where T : class
        {
            // The multithreaded variant runs prefetch work on the thread pool and keeps the
            // pending tasks, so GetObject may be called from several threads.
            if (multithreaded) return new MultiThreadedObjectProvider<T>(dataProvider, fromStream);

            return new SingleThreadedObjectProvider<T>(dataProvider, fromStream);
        }

        //Caches objects in a dictionary. Make sure to use only on a single thread at a time. 
        private class SingleThreadedObjectProvider<T> : ObjectProvider<T> where T : class
        {
            /// <summary>
            /// Weak references let the garbage collector reclaim unused objects; a collected entry
            /// is simply reloaded on the next request.
            /// </summary>
            private readonly Dictionary<string, WeakReference<T>> _weakCache = new Dictionary<string, WeakReference<T>>();

            public SingleThreadedObjectProvider(IDataProvider dataProvider, Func<Stream, Task<T>> fromStream) :
                base(dataProvider, fromStream)
            {
            }

            public override async Task<T> GetObject(string relativePath)
            {
                if (_weakCache.TryGetValue(relativePath, out var weakObj) && weakObj.TryGetTarget(out var target))
                    return target;
                // Two overlapping calls for the same path both load it, and the later result
                // replaces the cache entry.
                var result = await GetDataImplementation(relativePath);
                _weakCache[relativePath] = new WeakReference<T>(result);
                return result;
            }

            public override Func<bool> PreFetch(string relativePath)
            {
                // An object already alive in the cache needs no prefetch, so the returned poll
                // function reports completion at once.
                if (_weakCache.TryGetValue(relativePath, out var weakObj) && weakObj.TryGetTarget(out var _))
                    return () => true;
                return dataProvider.PreFetch(relativePath);
            }

            public override void CancelAllPrefetching()
            {
                dataProvider.CancelAllRequests();
            }
        }

        //Caches tasks and objects in a ConcurrentDictionary. Should be thread-save. 
        private class MultiThreadedObjectProvider<T> : ObjectProvider<T> where T : class
        {
            private readonly ConcurrentDictionary<string, Task<T>> _taskCache = new ConcurrentDictionary<string, Task<T>>();
            private readonly ConcurrentDictionary<string, WeakReference<T>> _weakCache = new ConcurrentDictionary<string, WeakReference<T>>();

            public MultiThreadedObjectProvider(IDataProvider dataProvider, Func<Stream, Task<T>> fromStream) :
                base(dataProvider, fromStream)
            {
            }

            public override async Task<T> GetObject(string relativePath)
            {
                // TryRemove hands a prefetched task to one caller only; later callers fall back to
                // the weak cache or load again.
                if (_taskCache.TryRemove(relativePath, out var cachedTask)) 
                {
                    //Wait for cached task to finish
                    while (!cachedTask.IsCompleted)
                        await TaskYielder.Yield(false);

                    //return its result, now avaiable without async constraints
                    var obj = await cachedTask;
                    //after finishing, its result is at risk of being gc'ed, so store it in weak cache
                    _weakCache[relativePath] = new WeakReference<T>(obj);
                    return obj;
                }

                //try return value from weak cache
                if (_weakCache.TryGetValue(relativePath, out var weakObj) && weakObj.TryGetTarget(out var target))
                    return target;

                //neither task nor object is avaialble in cache. 
                //let the dataprovider do it's magic to fetch the obj
                var result = await GetDataImplementation(relativePath);
                //store the weak reference to the object, in case it's used again before gc
                _weakCache[relativePath] = new WeakReference<T>(result);
                return result;
            }

            public override Func<bool> PreFetch(string relativePath)
            {
                //if this task is already in cache, well, ok, nothin to do here
                if (_taskCache.TryGetValue(relativePath, out var taskObj))
                    return () => true;

                //if the weakreference already exists, just return it. 
                if (_weakCache.TryGetValue(relativePath, out var weakObj) &&
                    weakObj.TryGetTarget(out var target))
                    return () => true;

                //initialize the cache (stores the actual files) because we'll use some tasks and need to await them
                dataProvider.PreFetch(relativePath);

                // The task is stored before it finishes, so a second PreFetch for the same path
                // returns early instead of starting another load.
                var threadPoolTask =
                    _taskCache[relativePath] = Task.Run(async () => await GetDataImplementation(relativePath));

                // Callers poll this function instead of awaiting the task.
                return () => threadPoolTask.IsCompleted;
            }

            public override void CancelAllPrefetching()
            {
                // Only the data provider's requests are cancelled; tasks already in _taskCache
                // stay there and keep running.
                dataProvider.CancelAllRequests();
            }
        }
    }
}
