/*
 * Forwards lifecycle events of the processed content to the kernel's MRO manager, updating MRO
 * status or marking sync state; each call is skipped when no manager is set.
 */
using System.Threading.Tasks;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Utility
{
	namespace ClassificationProcessor
	{
		public class MROClassificationProcessor : BaseClassificationProcessor
		{
			#region Constructors & Destructors

			public MROClassificationProcessor(IWinXContent content, IClassification classification) : base(content, classification)
			{
			}

			#endregion

			#region Members

			#region Methods

			public async override Task OnContentChanged()
			{
				Kernel.Kernel.MROManager?.UpdateMROStatus(Content, false);
			}

			public async override Task OnContentRelationChanged()
			{
				Kernel.Kernel.MROManager?.UpdateMROStatus(Content, false);
			}

			public async override Task OnContentDeleted()
			{
				// Deletion is the only event that passes true to UpdateMROStatus.
				Kernel.Kernel.MROManager?.UpdateMROStatus(Content, true);
			}

			public async override Task OnContentLoaded(bool initialLoading = false)
			{
				// During initial loading no status update is made.
				if ((Kernel.Kernel.MROManager != null) && !initialLoading)
					Kernel.Kernel.MROManager.UpdateMROStatus(Content, false);
			}

			public async override Task OnContentSaved()
			{
				// Sync state is marked true only if the content still reports uncommitted changes
				// after saving.
				if (Content.HasUncommittedChanges()) Kernel.Kernel.MROManager?.MarkSyncState(Content, true);
			}

			public async override Task OnUpdated(IWinXContent successor, bool fileUpload = false)
			{
				// The successor is marked, not Content, and with false.
				Kernel.Kernel.MROManager?.MarkSyncState(successor, false);
			}

			#endregion

			#endregion
		}
	}
}
