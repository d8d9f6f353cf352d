/*
 * Declares the callback that delivers the data service result of a document download.
 */
using CYVIVEX.WinX.Library.Classes;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public delegate void DownloadDocumentCompletedEventHandler(object sender, IDataServiceDownloadDocumentResult e);
}
