/*
 * Adapts a Workflow into the UI action shape that UIActionConfiguration.ActiveWorkflows produces,
 * carrying the workflow with its name rule and admin-rights flag taken from the relation data.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;
using CYVIVEX.Content;
using CYVIVEX.Kernel.Attributes;

namespace CYVIVEX.Controls
{
    internal class UIWorkflowConfig : IUIWorkflowConfiguration, IUIAction
    {
        public Workflow Workflow { get; set; }
        public ContentClass NameRule { get; set; }
        public bool NeedsAdminRights { get; set; }
        public Dictionary<string, Object> UserParameters { get; set; }

        /// <summary>
        /// Falls back to the workflow's name when its description is null, empty or whitespace;
        /// Workflow must be set before this, ID or Title is read.
        /// </summary>
        public string Description
        {
            get
            {
                if (String.IsNullOrWhiteSpace(this.Workflow.Description))
                {
                    return this.Workflow.Name;
                }
                return this.Workflow.Description;
            }
        }
        public virtual Guid ID { get { return this.Workflow.UID; } }
        public string Title { get { return this.Workflow.Name; } }

        public bool IsApplicable(UIActionKey key, IEnumerable<IUIActionParameter> parameters)
        {
            return true;
        }

        public bool IsFullfilled(UIActionKey key, IEnumerable<IUIActionParameter> parameters)
        {
            return false;
        }
    }
}
