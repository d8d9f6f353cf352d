/*
 * Declares the callback that delivers a data provider result for created content.
 */
namespace CYVIVEX.WinX.Library.Interfaces
{
    public delegate void ContentCreatedHandler(object sender, IDataProviderResult e);
}
