using System.Collections.Generic;
using System.Threading.Tasks;

namespace CYVIVEX.WPF.Gemini.Framework.Services
{
    /// <summary>
    /// Creates the documents for the file types a module edits.
    /// </summary>
    public interface IEditorProvider
    {
        IEnumerable<EditorFileType> FileTypes { get; }

        bool Handles(string path);

        IDocument Create();

        Task New(IDocument document, string name);

        Task Open(IDocument document, string path);
    }
}
