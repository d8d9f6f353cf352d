/*
 * Relays lifecycle events for one content item to the kernel's MRO manager, which updates its MRO
 * status or sync state. Content is cast with as, so non-IWinXContent arrives as null, and each
 * handler does nothing when no manager is set.
 */
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Kernel.Interfaces;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.Utility.ClassificationProcessor
{
    public class MROClassificationProcessor : BaseClassificationProcessor
    {
        #region Construction
        public MROClassificationProcessor(IContent content, CYVIVEX.Kernel.Classification.IClassification classification) : 
            base(content, classification)
        {
        }

        #endregion

        #region IClassificationProcessor
        public override void OnContentChanged()
        {
            Kernel.Kernel.MROManager?.UpdateMROStatus(Content as IWinXContent);
        }

        public override void OnContentRelationChanged()
        {
            Kernel.Kernel.MROManager?.UpdateMROStatus(Content as IWinXContent);
        }

        public override void OnContentDeleted()
        {
            // Same update as a change, plus the true argument reserved for deletion.
            Kernel.Kernel.MROManager?.UpdateMROStatus(Content as IWinXContent, true);
        }

        public override void OnContentLoaded(bool initialLoading = false)
        {
            // Initial loading is skipped; only later reloads trigger an update.
            if (!initialLoading)
                Kernel.Kernel.MROManager?.UpdateMROStatus(Content as IWinXContent);
        }

        public override void OnContentSyncStateChanged(bool outOfSync)
        {
            // Passes the out-of-sync flag through rather than recomputing status.
            Kernel.Kernel.MROManager?.MarkSyncState(Content as IWinXContent, outOfSync);
        }

        #endregion
    }
}
