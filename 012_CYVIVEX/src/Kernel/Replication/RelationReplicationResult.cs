using System.Collections.Generic;

namespace CYVIVEX.Kernel.Replication
{
    /// <summary>
    /// Special <see cref="ReplicationResult"/> used for <see cref="ReplicationConfiguration"/> replications of type
    /// <see cref="RelationReplication"/>. This kind of <c>ReplicationResult</c> will be a result thats is nested inside
    /// another <see cref="ReplicationResult"/>.
    /// </summary>
    public class RelationReplicationResult : ReplicationResult
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public RelationReplicationResult() { }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="result"></param>
        public RelationReplicationResult(ReplicationResult result) 
        {
            // A null result leaves every field at its default.
            if (result != null)
            {
                Root = result.Root;
                References = result.References;
                Relations = result.Relations; 
                OK = result.OK;
            }
        }
        
        /// <summary>
        /// The <see cref="ReplicationResult"/> of the <see cref="RelationData"/> replication.
        /// </summary>
        public ReplicationResult RelationData { get; set; }

        /// <summary>
        /// Summarises the <see cref="ReplicationResult.Root"/> Item with all identified items inside the <see cref="RelationData"/> and adds its Root.
        /// </summary>
        /// <returns></returns>
        public override CYVIVEXClassList<RelationalObject> AllItems()
        {
            // The base items are extended with the items of the relation data replication, when
            // there is one.
            CYVIVEXClassList<RelationalObject> result = base.AllItems();
            if (result != null && RelationData != null)
            {
                CYVIVEXClassList<RelationalObject> relDataItems = RelationData.AllItems();
                result.AddRange(relDataItems);
            }
            return result;
        }
    }


}
