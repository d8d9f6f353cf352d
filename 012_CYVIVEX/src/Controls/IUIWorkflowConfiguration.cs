/*
 * A UI action that runs a workflow, carrying the workflow, a content object used as name rule, an
 * admin-rights flag and named user parameters.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Content;
using CYVIVEX.Kernel;

namespace CYVIVEX.Controls
{
    public interface IUIWorkflowConfiguration : IUIAction
    {
        Workflow Workflow { get; }
        ContentClass NameRule { get; }
        bool NeedsAdminRights { get; }
        Dictionary<string, Object> UserParameters { get; }
    }
}
