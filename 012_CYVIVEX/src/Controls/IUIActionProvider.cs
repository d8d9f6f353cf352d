/*
 * Supplies the list of UI actions a component offers.
 */
using System.Collections.Generic;

namespace CYVIVEX.Controls
{
    public interface IUIActionProvider
    {
        List<IUIAction> GetActions();
    }
}
