/*
 * Wraps an SMWorkflow for display. Text mirrors the model's DisplayText whenever a model is set,
 * and otherwise falls back to the last value that was assigned.
 */
namespace CYVIVEX.SmartModelling.UI.Modules.SnippetEditor.ViewModels
{
    using CYVIVEX.SmartModelling.Common.Models;
    using CYVIVEX.SmartModelling.UI.ViewModel;

    public class WorkflowViewModel : SmartModelViewModel
    {
        public WorkflowViewModel()
        {
        }
        private string _text;
        public string Text
        {
            get
            {
                // Each read overwrites _text from the model, so an assigned Text is only seen
                // while SmartModel is null.
                if (SmartModel != null)
                    _text = SmartModel.DisplayText;
                return _text;
            }
            set
            {
                _text = value;
                NotifyOfPropertyChange(() => this.Text);
            }
        }

        public new SMWorkflow SmartModel
        {
            // This hides the base property; it gives null when the base model is not an
            // SMWorkflow.
            get { return base.SmartModel as SMWorkflow; }
            set { base.SmartModel = value; }
        }
    }
}
