/*
 * Handler receiving the saved DocumentInfo and whether the save succeeded.
 */
using CYVIVEX.Library.Classes;
namespace CYVIVEX.Library.Interfaces
{
    public delegate void DocumentSavedEventHandler(DocumentInfo docInfo, bool success);
}
