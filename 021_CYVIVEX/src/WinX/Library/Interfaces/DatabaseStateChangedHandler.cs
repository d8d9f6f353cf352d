/*
 * Declares the callback that reports whether the database is busy writing.
 */
namespace CYVIVEX.WinX.Library.Interfaces
{
    public delegate void DatabaseStateChangedHandler(bool writeBusy);
}
