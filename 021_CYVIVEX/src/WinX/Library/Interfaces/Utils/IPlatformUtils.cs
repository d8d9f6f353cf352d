/*
 * Platform services: suspending and resuming power saving, a file picker for a meta definition,
 * system toasts with optional image and launch string, closing the app, and a device id.
 */
using System.Threading.Tasks;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.WinX.Library.Interfaces.Utils
{
    public interface IPlatformUtils
    {
        void SuspendPowerSaving();
        void ResumePowerSaving();
        Task<FileContent> GetFileFromPicker(IMetaDefinition md);
        void ShowSystemToast(string titleText, string text, string imagePath = null, string launchString = null);
        void CloseApp();

        string DeviceID { get; }
    }
}
