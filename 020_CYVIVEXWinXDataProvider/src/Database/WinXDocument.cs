using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.DataProvider
{
    /// <summary>
    /// A document object as the local content database hands it out; it can drop its file from the document storage.
    /// </summary>
    public class WinXDocument : WinXContent, IContentHeader
    {
        public WinXDocument(Guid uid, int version, IMetaDefinition metaDefinition)
            : base(uid, version, metaDefinition)
        {
            MetaPropertySet = new MetaPropertySet();
        }

        public MetaPropertySet MetaPropertySet { get; private set; }

        /// <summary>
        /// Deletes the document's local file (the offline copy for a document kept offline), as the file document
        /// classification describes it.
        /// </summary>
        public void DeleteLocalResource(IDocumentStorage storage)
        {
            var docInfo = Kernel.Kernel.ClassificationManager.GetFileDocumentClassification().GetDocumentInfo(this);
            storage.DeleteDocument(docInfo, docInfo.IsOfflineAvailable);
        }
    }
}
