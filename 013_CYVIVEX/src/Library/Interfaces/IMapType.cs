/*
 * Exposes only the tile provider URL of a map type.
 */
namespace CYVIVEX.Library.Interfaces
{
    public interface IMapType
    {
        string TileProviderUrl { get; }
    }
}
