/*
 * Declares search types with numeric codes, search modes, and the search manager contracts. A
 * search manager runs searches, receives start and finish callbacks itself, and accepts per-type
 * sub-managers and extra callback handlers by registration.
 */
namespace CYVIVEX.Kernel.Search
{
    public enum SearchType
    {
        /// <summary>
        /// Unknown is -1, and no member is 0, so default(SearchType) is a value with no name.
        /// </summary>
        Unknown = -1,
        FreeText = 1000,
        OCR = 1100,
        QRCode = 2100,
        BarCode = 2200,
        ARMarker = 2300,
        IDMarker = 3100,
        RFIDCode = 4000,

        // Scan types of the scan result handling (017).
        Manual = 1200,
        SearchOpticalCodeOffline = 2400,
        SearchOpticalCodeOnline = 2500,
        Offline_SearchOpticalCodeOnline = 2600,
        SearchOpticalCodeZenrizo = 2700,
        /// <summary>
        /// Barcode is an alias holding BarCode's value 2200, so a switch cannot have case labels
        /// for both names.
        /// </summary>
        Barcode = BarCode
    }

    public enum SearchMode
    {
        Unspecified,
        Offline,
        Online,

        /// <summary>
        /// Default and OfflineOnly are aliases of Unspecified and Offline; Unspecified is 0, so
        /// default(SearchMode) is Unspecified.
        /// </summary>
        Default = Unspecified,
        OfflineOnly = Offline
    }

    public interface IBaseSearchManager
    {
        void Search(SearchParameter parameter, ISearchCallback callback);
    }

    public interface ISearchCallback
    {
        void OnSearchStarted(SearchResult result);
        void OnSearchFinished(SearchResult result);
    }

    /// <summary>
    /// Because ISearchManager is itself an ISearchCallback, a manager can pass itself as the
    /// callback when it forwards a search to a registered sub-manager.
    /// </summary>
    public interface ISearchManager : IBaseSearchManager, ISearchCallback
    {
        void RegisterManager(SearchType type, IBaseSearchManager manager);
        void RegisterHandler(ISearchCallback handler);
    }
}
