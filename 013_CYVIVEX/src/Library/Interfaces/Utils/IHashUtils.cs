namespace CYVIVEX.Library.Interfaces.Utils
{
    /// <summary>
    /// Helper interface for hashes and cipher on different platforms
    /// </summary>
    public interface IHashUtils
    {
        /// <summary>
        /// Compare byte arrays for equality
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        bool AreHashEqual(byte[] a, byte[] b);
    }
}
