namespace Teltazo.SolidsSharp.Performance
{
    /// <summary>
    /// Holds the cache of one object for a cache registrar, which may drop it at any time.
    /// </summary>
    public interface ICacheHolder<T>
    {
        /// <summary>
        /// The current cache; when there is none it is built if <paramref name="createIfNotExist"/>
        /// is set, else null is returned.
        /// </summary>
        T GetCache(bool createIfNotExist);

        void ClearCache();
    }

    /// <summary>
    /// Builds the cache of one object.
    /// </summary>
    public interface ICacheBuilder<T>
    {
        T CreateCache();
    }

    /// <summary>
    /// A cache builder whose cache is created empty, filled by BuildCache and may go stale.
    /// </summary>
    public interface IExtendedCacheBuilder<T> : ICacheBuilder<T>
    {
        void BuildCache(T cache);

        bool IsCacheValid(T cache);
    }
}
