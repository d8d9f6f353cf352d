using System.Activities;
using System.ComponentModel;
using CYVIVEX.WorkflowBase.Attributes;
using CYVIVEX.WorkflowBase.Designers;

namespace CYVIVEX.WorkflowBase.Activities.Interface
{
    /// <summary>Reads an attribute value from the CYVIVEX data model object given by the 'CYVIVEX Object' property and inserts it into a CSV Text Value creator activity. The CSV text creator shall be part of a CSV Row creator activity which in turn is contained in a CSV Text creator activity.</summary>
    [Designer(typeof(UBIKCSVValueDesigner))]
    [CYVIVEX.WorkflowBase.Attributes.Category("CYVIVEX Data Exchange")]
    public class CreateCSVValue : NativeActivity<bool>, IUBIKActivity
    {
        /// <summary>Expression to return the content of an attribute from the currently imported CYVIVEX data model element.</summary>
        public Activity<string> AttributeText { get; set; }

        public InArgument<string> CSVDocument { get; set; }

        /// <summary>The text produced by the activity</summary>
        public OutArgument<string> CreatedText { get; set; }

        /// <summary>Initializes a new instance of the CreateCSVValue activity.</summary>
        public CreateCSVValue()
            : base()
        { }

        /// <summary>
        /// Walks the non-public Parent chain by reflection, so validation fails unless some
        /// ancestor, not necessarily the direct parent, is a CreateCSVRow.
        /// </summary>
        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            bool isInCSVRow = false;
            Activity go = this;
            do
            {
                go = go.GetType().GetProperty("Parent", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(go, null) as Activity;
                isInCSVRow = (go != null && go is CreateCSVRow);
            } while (go != null && !isInCSVRow);

            if (!isInCSVRow)
            {
                metadata.AddValidationError("CSV Value has to be embedded into a CSV row creator activity");
            }
            if (AttributeText == null)
            {
                metadata.AddValidationError("Property 'AttributeText' of CSV Value activity cannot be null or empty");
            }
            // The attribute expression is registered as a child so that it can be scheduled in
            // Execute.
            metadata.AddChild(AttributeText);
            Utilities.AddBoundArgument(metadata, CSVDocument, "CSVDocument", typeof(string), ArgumentDirection.In);
            Utilities.AddBoundArgument(metadata, CreatedText, "CreatedText", typeof(string), ArgumentDirection.Out);
        }

        /// <summary>
        /// Result is true as soon as the expression is scheduled; the value is appended later in
        /// OnAttributeTextEvaluated.
        /// </summary>
        protected override void Execute(NativeActivityContext context)
        {
            bool result = true;
            if (AttributeText != null) context.ScheduleActivity<string>(AttributeText, OnAttributeTextEvaluated);
            Result.Set(context, result);
        }

        private void OnAttributeTextEvaluated(
            NativeActivityContext context,
            ActivityInstance completedInstance,
            string result)
        {
            // Without a CSVDocument argument the value goes into the row collected by the
            // enclosing scope's CSVDocumentProperty; with one, the value is only appended to that
            // text and returned, and the shared row stays untouched.
            string csvDocument = CSVDocument != null ? CSVDocument.Get(context) : null;
            if (string.IsNullOrEmpty(csvDocument))
            {
                CSVDocumentProperty csvDocumentProperty = context.Properties.Find(CSVDocumentProperty.Name) as CSVDocumentProperty;
                // Outside a CreateCSVScope no property exists, so the value is dropped and
                // CreatedText is left unset.
                if(csvDocumentProperty != null)
                {
                    csvDocumentProperty.AddValue(result);
                    if (CreatedText != null) CreatedText.Set(context, result);
                }
            }
            else
            {
                if (CreatedText != null) CreatedText.Set(context, csvDocument + result);
            }
        }

        protected override void Cancel(NativeActivityContext context)
        {
            System.Console.WriteLine("Cancel");
            if (context.IsCancellationRequested)
            {
                System.Console.WriteLine("IsCancellationRequested");
                context.CancelChildren();
            }
        }

        protected override void Abort(NativeActivityAbortContext context)
        {
            base.Abort(context);
            System.Console.WriteLine("Abort Reason: {0}", context.Reason.Message);
        }
    }
}
