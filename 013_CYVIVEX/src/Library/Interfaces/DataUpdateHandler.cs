/*
 * Handler reporting a data update along with the number of objects.
 */
namespace CYVIVEX.Library.Interfaces
{
    public delegate void DataUpdateHandler(object sender, int nbrOfObjects);
}
