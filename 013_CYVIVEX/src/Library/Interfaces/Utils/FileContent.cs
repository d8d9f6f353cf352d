namespace CYVIVEX.Library.Interfaces.Utils
{
    public class FileContent
    {
        /// <summary>
        /// Raw bytes; the format is given by FileType.
        /// </summary>
        public byte[] Data { get;set; }

        /// <summary>
        /// jpg, tif, bmp, png, mov, mp3, ...
        /// </summary>
        public string FileType { get; set; }
    }
}
