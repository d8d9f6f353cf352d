/*
 * Builds C# statement text that starts a stored workflow from inside generated code, passing the
 * object the code runs in under the key CYVIVEXObject. Both overloads emit the same statements and
 * differ only in taking a workflow object or its name and id as strings.
 */
namespace CYVIVEX.Compiler
{
    using System.Text;

    /// <summary>
    /// Emits C# statements, not a class, that are pasted into a generated member where this has an
    /// Environment property.
    /// </summary>
    public class WorkflowAssembler
    {
        public static string InvokeWorkflowCode(CYVIVEX.Kernel.BaseClass workflow)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(AssemblerClass.FormatComment(string.Format("*** Calling CYVIVEX Workflow: {0}", workflow.ToString())));
            // The emitted lines declare a local named args, so each call's output needs its own
            // scope.
            sb.AppendLine("System.Collections.Generic.Dictionary<string, object> args = new System.Collections.Generic.Dictionary<string, object>();");
            sb.AppendLine("args.Add(\"CYVIVEXObject\", this);");
            // The workflow's ID is written as a Guid literal and resolved at run time through the
            // data factory; the 'as' cast yields null when that content is not a Workflow.
            sb.AppendLine(string.Format("CYVIVEX.WorkflowBase.Invoker.InvokeWorkflow(this.Environment.CYVIVEXDataFactory().ContentObject(new System.Guid(\"{0}\")) as CYVIVEX.Kernel.Workflow, args);", workflow.ID));
            sb.AppendLine("//*** End of calling CYVIVEX Workflow");

            return sb.ToString();
        }

        public static string InvokeWorkflowCode(string workflowName, string workflowID)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(AssemblerClass.FormatComment(string.Format("*** Calling CYVIVEX Workflow: {0}", workflowName)));
            sb.AppendLine("System.Collections.Generic.Dictionary<string, object> args = new System.Collections.Generic.Dictionary<string, object>();");
            sb.AppendLine("args.Add(\"CYVIVEXObject\", this);");
            sb.AppendLine(string.Format("CYVIVEX.WorkflowBase.Invoker.InvokeWorkflow(this.Environment.CYVIVEXDataFactory().ContentObject(new System.Guid(\"{0}\")) as CYVIVEX.Kernel.Workflow, args);", workflowID));
            sb.AppendLine(AssemblerClass.FormatComment("*** End of calling CYVIVEX Workflow"));
            return sb.ToString();
        }
    }
}
