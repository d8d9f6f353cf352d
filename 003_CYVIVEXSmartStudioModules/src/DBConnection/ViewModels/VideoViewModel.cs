using System.IO;

namespace CYVIVEX.SmartStudio.Modules.DBConnection.ViewModels
{
    /// <summary>
    /// A video of the start page's Deploy folder, opened with the program the shell associates.
    /// </summary>
    public class VideoViewModel
    {
        public string Title { get; set; }

        public FileInfo File { get; set; }
    }
}
