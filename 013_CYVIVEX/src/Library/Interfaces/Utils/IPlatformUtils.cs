using System;
using System.IO;
using System.Threading.Tasks;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel;

namespace CYVIVEX.Library.Interfaces.Utils
{
    /// <summary>
    /// Helper interface for platform related and unrelated functions
    /// </summary>
    public interface IPlatformUtils
    {
        /// <summary>
        /// Starts continuously suspending the power saving
        /// </summary>
        void SuspendPowerSaving();

        /// <summary>
        /// Stops suspending the power saving
        /// </summary>
        void ResumePowerSaving();

        /// <summary>
        /// Starts a operation, which should run longer than 5 seconds in background
        /// </summary>
        /// <returns>True, if should run in background, otherwise false</returns>
        Task RequestExtendedExecution();

        /// <summary>
        /// Releases a operation, which should run longer than 5 seconds in background
        /// </summary>
        void ReleaseExtendedExecution();

        /// <summary>
        /// Executes a operation witch selects a file from the os file explorer to caches it to a platform specific local path,
        /// which is returned
        /// </summary>
        /// <param name="md"></param>
        /// <returns></returns>
        Task<FileContent> GetFileFromPicker(IMetaDefinition md);

        /// <summary>
        /// Executes a operation witch selects a file from the os file explorer to caches it to a platform specific local path,
        /// which is returned
        /// </summary>
        /// <param name="fileTypes">Array of strings, which contains filetypes / extensions</param>
        /// <returns>Path to cached filepath in platform specific folder</returns>
        Task<string> GetFilePathFromPicker(string[] fileTypes);

        /// <summary>
        /// Shows a os notification toast, witch perform a scroll-in from top animation and one-tap or press click handler to perform a additional operation
        /// </summary>
        /// <param name="titleText">Content of the toast</param>
        /// <param name="text">Content of the toast in lower font-size</param>
        /// <param name="imagePath">Path to content image</param>
        /// <param name="launchString">uri to be served</param>
        void ShowSystemToast(string titleText, string text, string imagePath = null, string launchString = null);

        /// <summary>
        /// All platform specific service and function calls, which should be performed before a safe close
        /// </summary>
        void CloseApp();

        /// <summary>
        /// Returns a string with all platform specific system data
        /// </summary>
        ClientInfo ClientInfo { get; }

        /// <summary>
        /// Returns a the value of a platform specific resource file / resource folder
        /// </summary>
        /// <param name="resourceName">name of the resource to load</param>
        /// <returns></returns>
        string GetResourceString(string resourceName);

        /// <summary>
        /// Returns a platform resource as object, unlike GetResourceString.
        /// </summary>
        object GetResource(string resourceName);

        /// <summary>
        /// Registers a performer for clipboard content change events
        /// </summary>
        /// <param name="listener"></param>
        void RegisterForClipboardChanges(IClipboardListener listener);

        /// <summary>
        /// Unregisters a performer for clipboard content change events
        /// </summary>
        /// <param name="listener"></param>
        void UnregisterForClipboardChanges(IClipboardListener listener);

        /// <summary>
        /// True if a performer was registered for for clipboard content change events
        /// </summary>
        bool IsListeningToClipboardChanges { get; }
    }
}
