/*
 * Declares a text search, online or offline, whose results arrive through the SearchResultReceived
 * event.
 */
namespace CYVIVEX.Kernel.Scanning
{
    public interface ISearchManager
    {
        void Search(string text, bool offline = false);

        event SearchResultReceivedHandler SearchResultReceived;
    }
}
