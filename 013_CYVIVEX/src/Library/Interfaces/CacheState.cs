namespace CYVIVEX.Library.Interfaces
{
    /// <summary>
    /// Caching marks the time between NotCached and Cached.
    /// </summary>
    public enum CacheState
    {
        NotCached,
        Caching,
        Cached
    }
}
