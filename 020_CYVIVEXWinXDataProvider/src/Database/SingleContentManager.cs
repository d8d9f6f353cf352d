namespace CYVIVEX.WinX.DataProvider
{
    /// <summary>
    /// Stand-in for the content-filter and metadata worker pool of a later revision, which the provider's local load
    /// starts once the cache holds the local data. The pool exists nowhere in the tree and nothing hands it work, so
    /// this one starts no workers.
    /// </summary>
    public sealed class SingleContentManager
    {
        public static SingleContentManager Instance { get; } = new SingleContentManager();

        public void StartThreadingContentFilter(uint workers)
        {
        }

        public void StartThreadingMetadata(uint workers)
        {
        }
    }
}
