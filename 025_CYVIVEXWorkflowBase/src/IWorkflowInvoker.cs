/*
 * Contract for running a workflow activity with a dictionary of named parameters and getting back
 * a dictionary of string-keyed values.
 */
using System.Activities;
using System.Collections.Generic;


namespace CYVIVEX.WorkflowBase
{
    public interface  IWorkflowInvoker
    {
        IDictionary<string, object> InvokeWorkflow(Activity workflow, Dictionary<string, object> parameters);

    }
}
