/*
 * Declares the callback that delivers a data provider result for changed content.
 */
using CYVIVEX.Service;
using CYVIVEX.WinX.Library.Classes;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public delegate void ContentChangedHandler(object sender, IDataProviderResult e);
}
