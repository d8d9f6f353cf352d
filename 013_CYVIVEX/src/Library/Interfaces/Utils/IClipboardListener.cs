namespace CYVIVEX.Library.Interfaces.Utils
{
    /// <summary>
    /// Interface for listeners to clipboard change events
    /// </summary>
    public interface IClipboardListener
    {

        /// <summary>
        /// Callback when the content of the clipboard has changed
        /// </summary>
        /// <param name="newText">New clipboard content if of type text else null</param>
        void OnTextContentChanged(string newText);
    }
}
