/*
 * Compares two hashes given as byte arrays for equality.
 */
namespace CYVIVEX.WinX.Library.Interfaces.Utils
{
    public interface IHashUtils
    {
        bool AreHashEqual(byte[] a, byte[] b);
    }
}
