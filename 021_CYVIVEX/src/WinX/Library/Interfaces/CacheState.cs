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

        // Names the data provider (020) uses: an object whose on-demand properties are not loaded
        // yet, and one whose properties are being loaded.
        LazyObject = NotCached,
        Loading = Caching
    }
}
