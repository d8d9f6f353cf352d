namespace CYVIVEX.Library.Interfaces
{
    /// <summary>
    /// Caching marks the time between NotCached and Cached.
    /// </summary>
    public enum CacheState
    {
        NotCached,
        Caching,
        Cached,

        // Names the data provider (009) uses for the same states.
        FullFromDB = Caching,
        Full = Cached
    }
}
