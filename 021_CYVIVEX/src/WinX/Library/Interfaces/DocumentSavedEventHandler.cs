/*
 * Declares the callback, with no sender, that reports a saved document's info and whether saving
 * succeeded.
 */
using CYVIVEX.WinX.Library.Classes;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public delegate void DocumentSavedEventHandler(DocumentInfo docInfo, bool success);
}
