/*
 * Event handler signature reporting a downloaded branch through BranchDownloadEventArgs.
 */
namespace CYVIVEX.Library.Interfaces
{
    public delegate void BranchDownloadedHandler(object sender, BranchDownloadEventArgs args);
}
