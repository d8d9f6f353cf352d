namespace CYVIVEX.WinX.DataProvider
{
    /// <summary>
    /// The state a content result reports for a load (DataProviderContentResult.State).
    /// </summary>
    public enum LoadResult
    {
        Loaded
    }
}
