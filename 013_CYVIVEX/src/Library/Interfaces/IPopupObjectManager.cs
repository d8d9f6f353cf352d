using System;
using System.Collections.Generic;

namespace CYVIVEX.Library.Interfaces
{
    /// <summary>
    /// Carries the Uid of the document that became available for a popup.
    /// </summary>
    public delegate void PopupDocmentHandler(object sender, Guid uid);

    /// <summary>
    /// Finds popup objects in loaded content and keeps their live values current.
    /// </summary>
    public interface IPopupObjectManager
    {
        /// <summary>
        /// Raised with the document Uid once a popup document can be shown.
        /// </summary>
        event PopupDocmentHandler PopUpDocumentAvailable;

        /// <summary>
        /// Scans the list for popup objects
        /// Updates corresponding live values 
        /// </summary>
        /// <param name="initList"></param>
        void ScanContentListForPopup(IList<IWinXContent> initList);

        /// <summary>
        /// Destroys any frozen copies of objects created for
        /// display in popups
        /// </summary>
        void ResetDisplayedObjects();
    }
}
