namespace CYVIVEX.WinX.Library.Interfaces
{
    /// <summary>
    /// Progress of caching for an item.
    /// </summary>
    public enum CacheState
    {
        NotCached,
        Caching,
        Cached,

        // Names the data provider (020) uses: an object held in the cache (the state its results
        // and its on-demand loads return objects to), and one whose properties are being loaded.
        LazyObject = Cached,
        Loading = Caching
    }
}
