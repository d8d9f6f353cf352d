namespace CYVIVEX.WPF.Gemini.Framework.Services
{
    /// <summary>
    /// A file type an editor provider offers: its name in the new-file and open dialogs and its
    /// extension.
    /// </summary>
    public class EditorFileType
    {
        public EditorFileType(string name, string fileExtension)
        {
            Name = name;
            FileExtension = fileExtension;
        }

        public string Name { get; set; }

        public string FileExtension { get; set; }
    }
}
