using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Replication
{
	/// <summary>
	/// Event arguments fired when a replication is complete
	/// </summary>
	public class ReplicationEventArgs : EventArgs
	{
		/// <summary>
		/// Result of the replication process
		/// </summary>
		public ReplicationResult Result { get; internal set; }
	}
	/// <summary>
	/// Result of a replication.
	/// It contains the root itmes and all referenced replicated items and the links
	/// </summary>
	public class ReplicationResult
	{
		/// <summary>
		/// Determines whether the replication was OK or not.
		/// This does not contain informations about referenced replications.
		/// </summary>
		public bool OK { get; set; }
		/// <summary>
		/// The root item of the replication
		/// </summary>
		public RelationalObject Root { get; set; }
		/// <summary>
		/// Links to referenced objects.
		/// </summary>
		public List<ReplicationResult> References { get; set; }
		/// <summary>
		/// Additional relations
		/// </summary>
		public List<RelationReplicationResult> Relations { get; set; }

		/// <summary>
		/// Applied configuration
		/// </summary>
		public ReplicationConfiguration Configuration { get; set; }
		/// <summary>
		/// Time span of the complete import
		/// </summary>
		public TimeSpan Duration { get; set; }
	
		/// <summary>
		/// Helper method that determines that the current replication and all 
		/// replication of references are OK
		/// </summary>
		/// <returns></returns>
		public virtual bool Sucess()
		{
			// This result's own OK flag, the OK flags of the direct entries in Relations and the
			// Sucess of each entry in References are checked, so nested references are walked too.
			if(!OK)
				return false;

			// A null References or Relations list counts as success, so a result with OK set and
			// nothing attached returns true.
			if (References != null)
				foreach (ReplicationResult item in References)
					if (!item.Sucess())
						return false;
			if (Relations != null)
				foreach (RelationReplicationResult rel in Relations)
					if (!rel.OK)
						return false;

			return true;		
		}
		/// <summary>
		/// Retrieves all items in this result and all linked results.
		/// </summary>
		/// <returns>List of RelationalObjects</returns>
		public virtual CYVIVEXClassList<RelationalObject> AllItems()
		{
			// Walks the whole tree of references and relations; AddRangeUnique keeps an object
			// that is reached along two paths from showing up twice.
			CYVIVEXClassList<RelationalObject> retVal = new CYVIVEXClassList<RelationalObject>();
			if(Root != null)
				retVal.Add(Root);
			if(References !=null)
				foreach(ReplicationResult sub in References)
					retVal.AddRangeUnique(sub.AllItems());
			if (Relations != null)
				foreach (RelationReplicationResult rel in Relations)
					retVal.AddRangeUnique(rel.AllItems());

			return retVal;		
		}
		/// <summary>
		/// Calls the BulkSave method of all items within this replication
		/// </summary>
		/// <returns>True, if save process was successfull, else false</returns>
		public bool BulkSave()
		{
			// AllItems never returns null, so the branch after this is always taken and the final
			// return true only covers an overridden AllItems.
			CYVIVEXClassList<RelationalObject> allItems = AllItems();
			if (allItems != null)
			{
				// Staged processing is requested for the whole batch so the referenced items are
				// saved together with the root.
				ObjectUpdateInformation info = new ObjectUpdateInformation();
				info.StagedProcessing = true;
				// Only items that are not saved yet are written; if every item is already saved
				// the outcome depends on SaveAllItems for an empty list.
				bool saved = allItems.UnsavedItems().SaveAllItems(info);
				// Listeners are notified only after a successful save, never on failure.
				if (saved)
					FireReplicationCompleted();
				return saved;
			}
			return true;
		}
		/// <summary>
		/// Internal method that initiates the call to the InternalReplicationCompleted method.
		/// </summary>
		public void FireReplicationCompleted()
		{
			// Without a configuration no completion callback is raised.
			if(Configuration != null)
				Configuration.InernalReplicationCompleted(this);
		}
	}
}
