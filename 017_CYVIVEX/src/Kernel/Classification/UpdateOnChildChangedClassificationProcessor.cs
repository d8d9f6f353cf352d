/*
 * Classification processor that passes child changes upward: after the base handling, it asks the
 * sync manager to update its own content.
 */
#region

using System;
using System.Threading.Tasks;
using CYVIVEX.Library.Interfaces;

#endregion

namespace CYVIVEX.Kernel.Classification
{
    public class UpdateOnChildChangedClassificationProcessor : BaseClassificationProcessor
    {
        public UpdateOnChildChangedClassificationProcessor(IWinXContent content, IClassification classification)
            : base(content, classification)
        {
        }

        public override async Task OnChildUpdated(Guid startPoint, bool branchDownload = false)
        {
            // The base handling always gets false for branchDownload, whatever the caller passed.
            await base.OnChildUpdated(startPoint, false);
            // Skipped without content, when the change started at this content itself, or during a
            // branch download.
            if (Content != null && Content.UID != startPoint && !branchDownload)
            {
                SyncManager?.Update(Content.UID, 1, 0, null, true);
            }
        }

    }
}
