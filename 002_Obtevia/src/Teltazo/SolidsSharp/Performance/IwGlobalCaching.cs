using System;
using System.Collections.Generic;
using System.Linq;

namespace Teltazo.SolidsSharp.Performance
{
	/// <summary>
	/// QueuedObjectWithCache and LruCacheRegistrar together implement a simple LRU-cache
	/// mechanism that dynamically evicts less recently used objects.
	/// </summary>
	internal class QueuedObjectWithCache<T> : ICacheHolder<T> where T:class
	{
	    #region Fields

	    private readonly ICacheBuilder<T> _cacheBuilder;
	    protected readonly LruCacheRegistrar<T> _cacheRegistrar;

	    #endregion

	    #region Public Properties

	    public LinkedListNode<WeakReference<QueuedObjectWithCache<T>>> ListNode { get; set; }
	    public T Cache { get; protected set; }

	    #endregion

	    #region Construction

	    /// <summary>
	    /// The holder starts empty and is not registered with the registrar until the first
	    /// GetCache call that leaves a cache set.
	    /// </summary>
	    public QueuedObjectWithCache(LruCacheRegistrar<T> cacheRegistrar, ICacheBuilder<T> cacheBuilder)
	    {
	        _cacheBuilder = cacheBuilder;
	        _cacheRegistrar = cacheRegistrar;
	    }

        public virtual T GetCache(bool createIfNotExist)
	    {
	        try
	        {
	            var cache = Cache;
	            if (cache != null)
	            {
	                return cache;
	            }

	            if (createIfNotExist)
	            {
	                var newCache = _cacheBuilder.CreateCache();
	                Cache = newCache;
	                return newCache;
	            }

	            return Cache;
	        }
	        finally
	        {
	            // Runs on every path, including exceptions, so each access refreshes this holder's
	            // place in the recency order.
	            _cacheRegistrar.OnRecordUpdate(this);
	        }
	    }

        public void FreeCache()
        {
            Cache = null;
        }

        public void ClearCache()
		{
		    FreeCache();
		    _cacheRegistrar.OnRecordRemove(this);
		}

        /// <summary>
        /// Removes this holder's node from the list once it is collected, so dead weak references
        /// are not left behind.
        /// </summary>
        ~QueuedObjectWithCache()
        {
            _cacheRegistrar.OnRecordRemove(ListNode);
        }

        #endregion
	}

    /// <summary>
    /// Cached state object that can be invalidated whenever consistency is not guaranteed (i.e. parameters change that
    /// can alter the validity of the result)
    /// </summary>
    internal sealed class QueuedObjectWithComplexCache<T> : QueuedObjectWithCache<T> where T: class
    {
        #region Fields

        private readonly IExtendedCacheBuilder<T> _extendedCacheBuilder;

        #endregion

        #region Construction

        public QueuedObjectWithComplexCache(ComplexCacheRegistrar<T> cacheRegistrar, IExtendedCacheBuilder<T> cacheBuilder)
            :base(cacheRegistrar, cacheBuilder)
        {
            _extendedCacheBuilder = cacheBuilder;
        }

        public override T GetCache(bool createIfNotExist)
        {
            try
            {
                // Without a request to create, the existing cache is returned without checking
                // whether it is valid.
                if (!createIfNotExist)
                {
                    return Cache;
                }

                var currentCache = Cache;
                if (currentCache != null)
                {
                    if (_extendedCacheBuilder.IsCacheValid(currentCache))
                    {
                        return currentCache;
                    }
                    ClearCache();// force rebuild
                }

                if (createIfNotExist)
                {
                    var newCache = _extendedCacheBuilder.CreateCache();
                    try
                    {
                        // The cache is set before building so the registrar tracks it even if
                        // building takes a long time; a failed build clears it.
                        Cache = newCache ?? currentCache; // in any case, at least the LRU list must know
                        _extendedCacheBuilder.BuildCache(newCache);
                        return newCache;
                    }
                    catch
                    {
                        ClearCache();// avoid a partially built cache to become pull
                        return default(T);
                    }
                }
                else
                {
                    return Cache;
                }
            }
            finally
            {
                _cacheRegistrar.OnRecordUpdate(this);
            }
        }

        #endregion
    }

    /// <summary>
    /// Accounting data structure for managing a list of recent values. Objects of this class can be used by many client
    /// objects to adapt their handling and reset caches.
    /// </summary>
    public abstract class LruCacheRegistrar<T> where T : class
    {
        #region Fields

        private int _maxSize;
        private LinkedList<WeakReference<QueuedObjectWithCache<T>>> _recentUseQueue;

        #endregion

        #region Construction and destruction

        public LruCacheRegistrar(int size)
        {
            _maxSize = size;
            _recentUseQueue = new LinkedList<WeakReference<QueuedObjectWithCache<T>>>();
        }

        #endregion

        #region Public properties and methods

        /// <summary>raises the maximum number of entries in the LRU sequence</summary>
        public void ExtendMaxSize(int size)
        {
            if (size > _maxSize)
            {
                _maxSize = size;
            }
        }

        /// <summary>
        /// This function is called by <see cref="QueuedObjectWithCache{T}.GetCache(bool)"/> and may only be called by those
        /// objects. QueuedObjectWithCache that is registered to <see cref="_recentUseQueue"/> has a cache set, then it is moved
        /// to the very end of the list. If it is not in the list, it is added to the end and the first element is dropped if the
        /// list has exceeded <see cref="_maxSize"/> items. No action is taken if the object's cache is null.
        /// </summary>
        /// <param name="obj"></param>
        internal void OnRecordUpdate(QueuedObjectWithCache<T> obj)
        {
            // Locking on the registrar serializes list changes across all holders that share it.
            lock (this)
            {
                if (obj.Cache == null)
                {
                    return;
                }
                else if (obj.ListNode != null && obj.ListNode.List == _recentUseQueue)
                {
                    // get element and move it to the end of the list
                    var node = obj.ListNode.Value;
                    _recentUseQueue.Remove(obj.ListNode);
                    obj.ListNode = _recentUseQueue.AddLast(node);
                }
                else // not yet element of this cache management - need to add
                {
                    // just mark it as used even if not yet fetched
                    var nodeToAdd = _recentUseQueue.AddLast(new WeakReference<QueuedObjectWithCache<T>>(obj));
                    obj.ListNode = nodeToAdd;

                    // if too much mark something as not used
                    if (_recentUseQueue.Count > _maxSize)
                    {
                        // When over budget, the least recently used entry loses its cache but its
                        // holder survives; a target already collected is simply dropped.
                        if (_recentUseQueue.First.Value.TryGetTarget(out var firstNode))
                        {
                            firstNode.FreeCache(); // remove content, but do not discard structure!
                            firstNode.ListNode = null;
                        }
                        _recentUseQueue.RemoveFirst();
                    }
                }
            }
        }

        /// <summary>
        /// called from the finalizer function of the object providing a cache.
        /// </summary>
        /// <param name="listNode">The node in <see cref="_recentUseQueue"/> to be removed</param>
        internal void OnRecordRemove(LinkedListNode<WeakReference<QueuedObjectWithCache<T>>> listNode)
        {
            lock (this)
            {
                if (listNode != null && listNode.List == _recentUseQueue)
                {
                    _recentUseQueue.Remove(listNode);
                }
            }
        }

        /// <summary>
        /// called when the object providing a cache has cleared it.
        /// </summary>
        internal void OnRecordRemove(QueuedObjectWithCache<T> obj)
        {
            lock (this)
            {
                // Only a holder whose cache is already gone is removed, so a holder that was
                // filled again meanwhile stays in the list.
                if (obj.Cache == null && obj.ListNode != null && obj.ListNode.List == _recentUseQueue)
                {
                    _recentUseQueue.Remove(obj.ListNode);
                    obj.ListNode = null;
                }
            }
        }

        public bool IsValid()
        {
            lock (this)
            {
                // the list must not be larger then allowed or contain dead references, that is entries that are no longer
                // associated with valid objects.
                return _recentUseQueue.Count < _maxSize &&
                       _recentUseQueue.All(node => node.TryGetTarget(out var container) && container.Cache != null);
            }
        }

        #endregion
    }

    /// <summary>
    /// LRU registrar that hands out cache holders whose caches are checked for validity before use.
    /// </summary>
    public sealed class ComplexCacheRegistrar<T> : LruCacheRegistrar<T> where T : class
    {
        public ComplexCacheRegistrar(int size) : base(size) { }

        /// <summary>
        /// Gets a container object that holds an cache for the result of a complex derived property (not a member field) that is
        /// automatically discarded when the LRU sequence of this registrar is exceeded.
        /// </summary>
        public ICacheHolder<T> GetCacheHolder(IExtendedCacheBuilder<T> cacheBuilder)
        {
            return new QueuedObjectWithComplexCache<T>(this, cacheBuilder);
        }
    }
}
