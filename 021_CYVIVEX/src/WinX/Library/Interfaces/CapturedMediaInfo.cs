namespace CYVIVEX.WinX.Library.Interfaces
{
    /// <summary>
    /// What a capture returned: the raw bytes and their file type.
    /// </summary>
    public class CapturedMediaInfo
    {
        public byte[] Data { get; set; }

        public string FileType { get; set; }
    }
}
