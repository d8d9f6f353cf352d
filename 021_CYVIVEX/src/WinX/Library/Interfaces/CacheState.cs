namespace CYVIVEX.WinX.Library.Interfaces
{
    /// <summary>
    /// Progress of caching for an item.
    /// </summary>
    public enum CacheState
    {
        NotCached,
        Caching,
        Cached
    }
}
