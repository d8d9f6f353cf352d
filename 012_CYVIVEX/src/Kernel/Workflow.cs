using System;
using CYVIVEX.Utility;

namespace CYVIVEX.Kernel
{
	/// <summary>
	/// a workflow object: its XAML definition is stored in the XAML property and handed to the
	/// workflow invoker with the runtime names of the current customizing
	/// </summary>
	public class Workflow : CYVIVEX.Content.ContentClass
	{
        /// <summary>
        /// The workflow definition, adapted by WorkflowUtility.ModifyWorkflowXAML to this environment's
        /// runtime assemblies; null when no XAML is stored.
        /// </summary>
        public virtual string XAML
        {
            get
            {
                string value;
                if (this.TryGetPropertyValue(SystemStrings.XAML, out value))
                {
                    return WorkflowUtility.ModifyWorkflowXAML(value, Environment);
                }
                return null;
            }
            set
            {
                this.TrySetPropertyValue(SystemStrings.XAML, value);
            }
        }
	}
}
