/*
 * Handler told whether the database is currently busy writing.
 */
namespace CYVIVEX.Library.Interfaces
{
    public delegate void DatabaseStateChangedHandler(bool writeBusy);
}
