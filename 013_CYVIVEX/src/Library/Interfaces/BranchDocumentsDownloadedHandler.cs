/*
 * Event handler signature for a branch documents download, taking a sender and event args.
 */
namespace CYVIVEX.Library.Interfaces
{
    public delegate void BranchDocumentsDownloadedHandler(object sender, BranchDocumentsDownloadEventArgs args);
}
