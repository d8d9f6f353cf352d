/*
 * Holds captured media as raw bytes together with a file type string.
 */
namespace CYVIVEX.Library.Interfaces
{
    public class CapturedMediaInfo
    {
        public byte[] Data { get; set; }
        public string FileType { get; set; }
    }
}
