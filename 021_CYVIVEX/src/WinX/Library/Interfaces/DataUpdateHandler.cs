/*
 * Declares the callback for a data update, which carries the number of objects.
 */
namespace CYVIVEX.WinX.Library.Interfaces
{
    public delegate void DataUpdateHandler(object sender, int nbrOfObjects);
}
