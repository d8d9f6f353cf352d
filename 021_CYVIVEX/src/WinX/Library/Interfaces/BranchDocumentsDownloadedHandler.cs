/*
 * Declares the callback that receives the event arguments of a download of branch documents.
 */
using CYVIVEX.WinX.Library.Classes;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public delegate void BranchDocumentsDownloadedHandler(object sender, BranchDocumentsDownloadEventArgs args);
}
