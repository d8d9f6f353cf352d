/*
 * Reads and writes a content's file type through bool-returning Try methods, builds a DocumentInfo
 * for a WinX content object, and lists the file extensions a meta definition allows.
 */
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Classes;
using CYVIVEX.Library;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Classification
{
    public interface IFileDocumentClassification : IDocumentClassification, IClassification
    {
        bool TryGetFileType(IContent content, out string fileType);
        bool TrySetFileType(IContent content, string fileType);

        DocumentInfo GetDocumentInfo(IWinXContent docContentObj);

        List<string> GetPossibleFileExtensions(IMetaDefinition metaDefinition);
    }
}
