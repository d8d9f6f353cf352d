/*
 * Declares the callback that delivers a data provider result for a downloaded document.
 */
namespace CYVIVEX.WinX.Library.Interfaces
{
    public delegate void DocumentDownloadedHandler(object sender, IDataProviderResult e);
}
