using System.IO;
using CYVIVEX.Document;
using CYVIVEX.Kernel;

namespace CYVIVEX.Injection.Plugins.Interfaces
{
    /// <summary>
    /// Plugin that serves the content of documents kept outside the CYVIVEX file system.
    /// </summary>
    public interface IExternalDocumentProvider : ICyvivexPlugin
    {
        bool IsResponsibleForExternalDocument(DocumentClass document);

        Stream GetDocumentStream(DocumentClass document);
    }

    /// <summary>
    /// Plugin that serves the content of external documents on behalf of a session.
    /// </summary>
    public interface IExternalSessionAwareDocumentProvider : ICyvivexPlugin
    {
        bool IsResponsibleForExternalDocument(DocumentClass document, IUBIKSession session);

        Stream GetDocumentStream(DocumentClass document, IUBIKSession session);
    }
}
