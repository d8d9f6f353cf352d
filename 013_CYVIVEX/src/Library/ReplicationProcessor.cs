using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Library
{
    public abstract class ReplicationProcessor : IReplicationProcessor
    {
        /// <summary>
        /// This methid will be called when a new replicate was created. This is only done once per replication!
        /// Implementing Classes may overwrite this method to further tweak the replicate.
        /// </summary>
        /// <param name="replicate"></param>
        public virtual void OnReplicateCreated(IWinXContent replicate, PasteParameter param)
        {

        }
    }
}
