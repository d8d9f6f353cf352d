/*
 * A document holding a settable SMWorkflow to work on.
 */
namespace CYVIVEX.SmartModelling.UI.Modules.WorkflowDesigner
{
    using CYVIVEX.SmartModelling.Common.Models;
    using CYVIVEX.WPF.Gemini.Framework;

    public interface IWorkflowDesignerModule : IDocument
    {
        SMWorkflow Workflow { get; set; }
    }
}
