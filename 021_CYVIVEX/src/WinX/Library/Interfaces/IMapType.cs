/*
 * A map type reduced to its tile provider URL.
 */
namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface IMapType
    {
        string TileProviderUrl { get; }
    }
}
