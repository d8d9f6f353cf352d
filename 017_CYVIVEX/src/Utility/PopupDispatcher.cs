/*
 * When a popup carries a detail reference, starts fetching that content object through the kernel
 * data provider, then passes the popup together with the resulting task (null when there is no
 * reference) to PopupReceived subscribers.
 */
using System.Threading.Tasks;
using CYVIVEX.Kernel;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Service.DTO.V243;

namespace CYVIVEX.Utility
{
    public class PopupDispatcher : IPopupDispatcher
    {
        public event PopupReceivedHandler PopupReceived;

        public void DispatchPopup(PopUpText popup)
        {
            Task detailTask = null;
            if (popup.DetailInformation.HasValue)
            {
                Kernel.Kernel.DataProvider.GetContentObject(popup.DetailInformation.Value, out detailTask, false);
            }
            if (PopupReceived != null)
            {
                PopupReceived(popup, detailTask);
            }
        }
    }
}
