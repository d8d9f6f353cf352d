/*
 * Notified of a created replicate together with the PasteParameter used to create it.
 */
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Library
{
    public interface IReplicationProcessor
    {
        void OnReplicateCreated(IWinXContent replicate, PasteParameter param);
    }
}
