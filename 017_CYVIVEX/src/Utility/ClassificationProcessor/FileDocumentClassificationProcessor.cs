/*
 * Keeps a document store in step with content lifecycle events, each handler first running the
 * base processor's logic. Saving new content reports its document as created, and deleting content
 * deletes its document when a store is present. An update may download the file again.
 */
using System.Threading.Tasks;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Utility.ClassificationProcessor
{
    public class FileDocumentClassificationProcessor : BaseClassificationProcessor
    {
        public FileDocumentClassificationProcessor(IWinXContent content, IClassification classification)
            : base(content, classification)
        {
        }

        public override async Task OnContentSaved()
        {
            await base.OnContentSaved();
            if (Content.IsNewInstance)
            {
                await DocumentStorage.OnCreatedDocumentSaved(DataProvider.GetDocumentInfo(Content));
            }

        }

        public override async Task OnUpdated(IWinXContent successor, bool fileUpload = false)
        {
            await base.OnUpdated(successor);
            // The update must be for this same content, not deleted, and not raised by a file
            // upload.
            if (successor != null && successor.UID == Content.UID && !successor.IsDeleted && !fileUpload)
            {
                var documentInfo = DataProvider.GetDocumentInfo(successor);
                // Downloads only when the document is available, unchanged and not a created
                // document.
                if (await DocumentStorage.IsDocumentAvailable(documentInfo) &&!DocumentStorage.IsDocumentChanged(documentInfo) && !DocumentStorage.IsCreatedDocument(documentInfo))
                    SyncManager.DownloadFile(successor.UID);
            }
        }

        public override async Task OnContentDeleted()
        {
            await base.OnContentDeleted();
            if (DocumentStorage != null)
            await DocumentStorage.DeleteDocument(DataProvider.GetDocumentInfo(Content));
        }
    }
}
