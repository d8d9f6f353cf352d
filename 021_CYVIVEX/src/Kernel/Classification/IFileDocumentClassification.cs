/*
 * Document classification that reads and writes a content's file type, builds a DocumentInfo for a
 * document content, and lists possible file extensions for a meta definition.
 */
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.WinX.Library.Classes;

namespace CYVIVEX.Kernel.Classification
{
    public interface IFileDocumentClassification : IDocumentClassification, IClassification
    {
        bool TryGetFileType(IContent content, out string fileType);

        /// <summary>
        /// Setting also returns a bool, so an implementation can refuse the write.
        /// </summary>
        bool TrySetFileType(IContent content, string fileType);

        DocumentInfo GetDocumentInfo(IContent docContentObj);

        List<string> GetPossibleFileExtensions(IMetaDefinition metaDefinition);
    }
}
