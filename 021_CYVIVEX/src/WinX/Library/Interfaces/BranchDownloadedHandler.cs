/*
 * Declares the callback that receives the event arguments of a branch download.
 */
namespace CYVIVEX.WinX.Library.Interfaces
{
    public delegate void BranchDownloadedHandler(object sender, BranchDownloadEventArgs args);
}
