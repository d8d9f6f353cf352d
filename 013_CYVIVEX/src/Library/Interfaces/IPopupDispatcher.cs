using CYVIVEX.Library.Interfaces;
using CYVIVEX.Service.DTO.V243;

namespace CYVIVEX.Library.Interfaces
{
    /// <summary>
    /// The task lets handlers wait for the content update that came with the push before they show
    /// the popup.
    /// </summary>
    public delegate void PopupReceivedHandler(PopUpText popup, System.Threading.Tasks.Task contentUpdateTask);

    /// <summary>
    /// Handles incoming push messages which contain a popup
    /// </summary>
    public interface IPopupDispatcher
    {       
        /// <summary>
        /// Raised for each popup passed to DispatchPopup.
        /// </summary>
        event PopupReceivedHandler PopupReceived;
        void DispatchPopup(PopUpText popup);
    }
}
