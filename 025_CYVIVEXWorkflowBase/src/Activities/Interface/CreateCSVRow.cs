using System.Activities;
using System.Collections.ObjectModel;
using System.ComponentModel;
using CYVIVEX.WorkflowBase.Attributes;
using CYVIVEX.WorkflowBase.Designers;

namespace CYVIVEX.WorkflowBase.Activities.Interface
{
    /// <summary>For each CYVIVEX data model element matching the 'Iteration' property value, this activty creates a Comma Separated Values row declaration for (optional) file output.</summary>
    [Designer(typeof(UBIKCSVRowDesigner))]
    [CYVIVEX.WorkflowBase.Attributes.Category("CYVIVEX Data Exchange")]
    public class CreateCSVRow : NativeActivity<bool>, IUBIKActivity
    {
        [Browsable(false)]
        public Activity Body { get; set; }

        [Browsable(false)]
        public Collection<Activity> Activities { get; set; }

        [Browsable(false)]
        public Collection<Variable> Variables { get; set; }

        /// <summary>Initializes a new instance of the CreateCSVRow activity.</summary>
        public CreateCSVRow()
            : base()
        {
            Activities = new Collection<Activity>();
            Variables = new Collection<Variable>();
        }

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            metadata.SetChildrenCollection(Activities);
            metadata.AddImplementationVariable(current);
        }

        /// <summary>
        /// Children run one after another: each completion schedules the next one, and the row is
        /// released only after the last.
        /// </summary>
        protected override void Execute(NativeActivityContext context)
        {
            if (Activities.Count > 0)
            {
                context.ScheduleActivity(this.Activities[0], this.OnChildCompleted);
            }
            Result.Set(context, true);
        }

        private void OnChildCompleted(NativeActivityContext context, ActivityInstance completed)
        {
            // current holds the index of the child that just completed and starts at 0 for the
            // first scheduled child.
            int currentInt = current.Get(context);
            int nextInt = currentInt + 1;
            if (nextInt < Activities.Count)
            {
                context.ScheduleActivity(this.Activities[nextInt], this.OnChildCompleted);
                current.Set(context, nextInt);
            }
            else
            {
                // all activities have been executed - clean up
                CSVDocumentProperty csvDocumentProperty = context.Properties.Find(CSVDocumentProperty.Name) as CSVDocumentProperty;
                if (csvDocumentProperty != null)
                {
                    // Moves the collected cells into the document as one line; the returned text
                    // is not needed here.
                    string line = csvDocumentProperty.ReleaseLine();
                }
            }
        }

        private void OnComplete(NativeActivityContext context, ActivityInstance completedInstance)
        {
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

        /// <summary>
        /// Implementation variable, so the index is kept per activity instance and not shared
        /// between executions.
        /// </summary>
        private Variable<int> current = new Variable<int> { Default = 0 };
    }


    /// <summary>Workflow Thread Execution Property containing the actual state of Export document creation.</summary>
    public class CSVDocumentProperty :IExecutionProperty
    {
        /// <summary>Property name used.</summary>
        public const string Name = "CSVDocumentProperty";

        private string m_doc = "";
        private string m_separator = ",";
        private string m_currentLine = "";
        private bool m_empty = true;

        /// <summary>Initializes a new instance of an CSV document property container.</summary>
        /// <param name="document">Initial (possibly empty) CSV document fragment</param>
        /// <param name="separator">Separator token to be used</param>
        public CSVDocumentProperty(string document, string separator)
        {
            m_doc = document;
            m_separator = separator;
            m_empty = true;
        }

        /// <summary>
        /// Separator placed between cells, taken from the scope's Separator argument with "," as
        /// the default.
        /// </summary>
        public string Separator
        {
            get { return m_separator; }
        }

        /// <summary>The CSV Document as it has been built so far</summary>
        public string CSVDocument 
        { 
            get { return m_doc; }
        }

        /// <summary>Adds text to the document</summary>
        /// <param name="text">Text to be added.</param>
        public void Add(string text)
        {
            m_doc += text;
        }

        /// <summary>Adds a part of a CSV line to the property</summary>
        /// <param name="text">Text to be added</param>
        public void AddValue(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                if (m_empty)
                {
                    m_currentLine = text;
                    m_empty = false;
                }
                else
                {
                    m_currentLine = m_currentLine + m_separator + text;
                }      
            }
            else
            {
                if (m_empty)
                {
                    // if the line is empty, this is the first element of a row
                    // we don't want to deal with separators here, just provide
                    // a correct default - an empty table cell
                    m_empty = false;
                }
                else
                {
                    // the line contains something, but there is no textual 
                    // direct value
                    m_currentLine = m_currentLine + m_separator;
                }
            }
        }

        /// <summary>Releases the collected line into the document</summary>
        public string ReleaseLine()
        {
            string csvLine = m_currentLine;
            m_doc += (string.IsNullOrEmpty(csvLine) ? "" : csvLine +  System.Environment.NewLine);
            m_currentLine = "";
            m_empty = true;
            return csvLine;
        }

        /// <summary>Cleanup for this property - currently a no-op</summary>
        public void CleanupWorkflowThread()
        {
        }

        /// <summary>Setup for this property - currently a no-op</summary>
        public void SetupWorkflowThread()
        {
        }
    }
}
