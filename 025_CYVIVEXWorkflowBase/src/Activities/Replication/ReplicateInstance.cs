/*
 * Replicates a source object using a replication configuration, can bulk-save the outcome, and
 * returns it through both Result and ReplicationResult. Errors from replicating or saving are
 * logged under their own codes instead of being thrown.
 */
namespace CYVIVEX.WorkflowBase.Activities.Replication
{
	using System.Activities;
	using System.Activities.Statements;
	using System.Activities.Validation;
	using System.Activities.XamlIntegration;
	
	using Microsoft.VisualBasic.Activities;

	using CYVIVEX.Kernel;
	using CYVIVEX.WorkflowBase.Designers;
	using CYVIVEX.WorkflowBase.Attributes;
	using System.Security.Permissions;
	using System.ComponentModel;
	using System.Xml.Serialization;
	using System;
	using System.Linq.Expressions;

	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Ink;
	using System.Windows.Media.Animation;
	using CYVIVEX.WorkflowBase;
	using CYVIVEX.WorkflowBase.Designers;
	using Kernel.Replication;
	
	[@Category("CYVIVEX Replication")]
	public class ReplicateInstance : NativeActivity<ReplicationResult>, IUBIKActivity
	{
		[RequiredArgument]
		public InArgument<InstanceReplication> ReplicationConfiguration { get; set; }
		
		[RequiredArgument]
		public InArgument<RelationalObject> SourceObject { get; set; }
		
		public InArgument<bool> AutoSave { get; set; }
		
		public OutArgument<ReplicationResult> ReplicationResult { get; set; }
		
		protected override void Execute(NativeActivityContext context)
		{
			var config = ReplicationConfiguration.Get(context);
			var sourceObject = SourceObject.Get(context);
			var autosave = AutoSave.Get(context);
			
			ReplicationResult result = null;
			
			// If the configuration or the source object is null, nothing is replicated and both
			// outputs become null.
			if(config != null && sourceObject != null)
			{
				try
				{
					result = config.Replicate(sourceObject);
				}
				catch(Exception e)
				{
					// A throwing Replicate leaves the result null, so the save step below is
					// skipped.
					result = null;
					CYVIVEXKernel.LogException(176, this, e);
				}
				
				// An unbound AutoSave reads as false, so saving happens only when it is set to
				// true.
				if(result != null & autosave)
				{
					try
					{
						result.BulkSave();
					}
					catch(Exception e)
					{
						// A failed save is only logged, and the unsaved result is still returned.
						CYVIVEXKernel.LogException(175, this, e);
					}
				}
			}
			
			Result.Set(context, result);
			ReplicationResult.Set(context, result);

		}
	}

}
