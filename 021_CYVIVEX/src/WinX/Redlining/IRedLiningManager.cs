using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.Redlining
{
    /// <summary>
    /// Defines the functionality of a manager object responsible for managing redlinings.
    /// </summary>
    public interface IRedLiningManager
    {
        /// <summary>
        /// Checks whether redlining on a given content is possible.
        /// </summary>
        bool IsRedliningPossible(IWinXContent content);

        /// <summary>
        /// Registers a content object for enabling redlinings.
        /// </summary>
        bool RegisterItem(IWinXContent content);

        /// <summary>
        /// Checks the redlining state of a given content.
        /// </summary>
        bool ItemRegistered(IWinXContent content);

        /// <summary>
        /// Requests a content's redlining process.
        /// </summary>
        IWinXContent ExecuteRedlining(IWinXContent content, byte[] document);
    }
}
