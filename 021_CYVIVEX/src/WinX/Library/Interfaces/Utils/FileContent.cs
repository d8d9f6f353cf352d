namespace CYVIVEX.WinX.Library.Interfaces.Utils
{
    /// <summary>
    /// A file's raw bytes and its type (jpg, tif, bmp, png, mov, mp3, ...).
    /// </summary>
    public class FileContent
    {
        public byte[] Data { get; set; }

        public string FileType { get; set; }
    }
}
