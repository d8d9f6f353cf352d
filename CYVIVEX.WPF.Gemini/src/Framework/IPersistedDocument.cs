using System.Threading.Tasks;

namespace CYVIVEX.WPF.Gemini.Framework
{
    /// <summary>
    /// A document kept in a file: created new under a name, loaded from or saved to a path.
    /// </summary>
    public interface IPersistedDocument : IDocument
    {
        bool IsNew { get; }

        string FileName { get; }

        string FilePath { get; }

        Task New(string fileName);

        Task Load(string filePath);

        Task Save(string filePath);
    }
}
