/*
 * Scans a content list for pop-up items, raises PopUpDocumentAvailable, and resets the displayed
 * set.
 */
using System.Collections.Generic;
using CYVIVEX.WinX.Library.Classes;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface IPopupObjectManager
    {
        event PopupDocmentHandler PopUpDocumentAvailable;
        void ScanContentListForPopup(IList<IWinXContent> initList);
        void ResetDisplayedObjects();
    }

    /// <summary>
    /// No sender is passed, only the content and its result.
    /// </summary>
    public delegate void PopupDocmentHandler(IWinXContent content, IDataProviderResult e);
}
