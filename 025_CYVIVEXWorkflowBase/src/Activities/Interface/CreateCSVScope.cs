/*
 * Builds a CSV document through child activities that run one after another and share a
 * CSVDocumentProperty, which Execute registers in the execution context under a fixed name. Row
 * and value activities below this scope find that property by name and append text to it. When the
 * last child completes, the assembled text is written to FileName in the chosen OutputEncoding, if
 * a file name is given, and handed out through CreatedDocument. Result starts true and turns false
 * only when writing the file throws.
 */
using System;
using System.Activities;
using System.Collections.ObjectModel;
using System.ComponentModel;
using CYVIVEX.WorkflowBase.Designers;
using CYVIVEX.WorkflowBase.Attributes;
using CYVIVEX.Kernel;
using CYVIVEX.Compiler;

namespace CYVIVEX.WorkflowBase.Activities.Interface
{
    /// <summary>Defines a Comma Separated Values document to be written to a file</summary>
    [Designer(typeof(UBIKCSVScopeDesigner))]
    [CYVIVEX.WorkflowBase.Attributes.Category("CYVIVEX Data Exchange")]
    public class CreateCSVScope : NativeActivity<bool>, IUBIKActivity
    {
        #region public properties
        /// <summary>
        /// Child activities run in list order, each one started only after the previous one has
        /// completed.
        /// </summary>
        [Browsable(false)]
        public Collection<Activity> Activities { get; set; }

        [Browsable(false)]
        public Collection<Variable> Variables { get; set; }
        #endregion
        public CreateCSVScope()
            : base()
        {
            Activities = new Collection<Activity>();
            Variables = new Collection<Variable>();
        }

        /// <summary>
        /// Separator is optional; a missing or empty value falls back to a comma in Execute.
        /// </summary>
        public InArgument<string> Separator { get; set; }
        /// <summary>
        /// An empty or unset FileName skips the file write, while CreatedDocument is still filled.
        /// </summary>
        public InArgument<string> FileName { get; set; }
        public InArgument<BaseClass> CYVIVEXObject { get; set; }
        /// <summary>
        /// Encoding names are matched case-insensitively; see the branches in OnChildCompleted.
        /// </summary>
        public InArgument<string> OutputEncoding { get; set; }

        public OutArgument<string> CreatedDocument { get; set; }

        /// <summary>CSV document as currently assembled</summary>
        private string m_csvText = null;

        protected override void Execute(NativeActivityContext context)
        {
            bool result = true;

            string csvSeparator = null;
            if (Separator != null)
            {
                csvSeparator = Separator.Get(context);
            }
            if(string.IsNullOrEmpty(csvSeparator))
            {
                csvSeparator = ",";
            }

            m_csvText = "";
            // The property must be in place before any child is scheduled, because descendants
            // read it from the context rather than from this activity. The document starts empty.
            context.Properties.Add(CSVDocumentProperty.Name, new CSVDocumentProperty(m_csvText, csvSeparator));
            // With no children, OnChildCompleted never runs, so no file is written and
            // CreatedDocument is never set.
            if (Activities.Count > 0)
            {
                context.ScheduleActivity(this.Activities[0], this.OnChildCompleted);
            }            
            Result.Set(context, result);
        }

        /// <summary>
        /// Children, variables and the implementation variable current must be declared here, or
        /// the runtime refuses to schedule or store them at run time.
        /// </summary>
        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            metadata.SetChildrenCollection(Activities);
            metadata.SetVariablesCollection(Variables);
            Utilities.AddBoundArgument(metadata, CreatedDocument, "CreatedDocument", typeof(string), ArgumentDirection.Out);
            metadata.AddImplementationVariable(current);
            Utilities.AddBoundArgument(metadata, Separator, "Separator", typeof(string), ArgumentDirection.In);
            Utilities.AddBoundArgument(metadata, FileName, "FileName", typeof(string), ArgumentDirection.In);
            Utilities.AddBoundArgument(metadata, CYVIVEXObject, "CYVIVEXObject", typeof(BaseClass), ArgumentDirection.In);
            Utilities.AddBoundArgument(metadata, OutputEncoding, "OutputEncoding", typeof(string), ArgumentDirection.In);
        }

        /// <summary>
        /// Advances through the children by index. With three children: Execute starts child 0;
        /// when it completes, nextInt 1 is scheduled and stored; then 2; when child 2 completes,
        /// nextInt 3 is not below 3, so the document is finished.
        /// </summary>
        private void OnChildCompleted(NativeActivityContext context, ActivityInstance completed)
        {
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
                string m_fileName = FileName != null ? FileName.Get(context) : null;
                // The text lives in the property, which rows extend through Add and ReleaseLine;
                // m_csvText is only the empty starting value passed to it.
                CSVDocumentProperty csvDocumentProperty = context.Properties.Find(CSVDocumentProperty.Name) as CSVDocumentProperty;
                if (csvDocumentProperty != null)
                {
                    if (!string.IsNullOrEmpty(m_fileName))
                    {
                        try
                        {
                            string encoding = "";
                            if (OutputEncoding != null)
                            {
                                // A null encoding argument value becomes "", which leads to the
                                // UTF-8 branch below.
                                encoding = OutputEncoding.Get<string>(context) ?? "";
                            }

                            // "ANSI" selects the platform's default code page through
                            // Encoding.Default.
                            if (encoding.ToUpper().Equals("ANSI"))
                            {
                                System.IO.File.WriteAllText(m_fileName, csvDocumentProperty.CSVDocument, System.Text.Encoding.Default);
                            }
                            else if (encoding.ToUpper().Equals("UTF16B") || encoding.ToUpper().Equals("UCS-2B"))
                            {
                                System.IO.File.WriteAllText(m_fileName, csvDocumentProperty.CSVDocument, System.Text.Encoding.BigEndianUnicode);
                            }
                            else if (encoding.ToUpper().Equals("UTF16") || encoding.ToUpper().Equals("UTF16L")
                                || encoding.ToUpper().Equals("UCS2") || encoding.ToUpper().Equals("UCS2L"))
                            {
                                System.IO.File.WriteAllText(m_fileName, csvDocumentProperty.CSVDocument, System.Text.Encoding.Unicode);
                            }
                            else if (encoding.ToUpper().Equals("UTF7"))
                            {
                                System.IO.File.WriteAllText(m_fileName, csvDocumentProperty.CSVDocument, System.Text.Encoding.UTF7);
                            }
                            else if (encoding.ToUpper().Equals("UTF32"))
                            {
                                System.IO.File.WriteAllText(m_fileName, csvDocumentProperty.CSVDocument, System.Text.Encoding.UTF32);
                            }
                            else if (encoding.ToUpper().Equals("UTF8") || encoding.Trim().Equals(String.Empty))
                            {
                                System.IO.File.WriteAllText(m_fileName, csvDocumentProperty.CSVDocument, System.Text.Encoding.UTF8);
                            }
                            else
                            {
                                // assume codepage provided (or try to interpret a codepage number)
                                System.Text.Encoding e = System.Text.Encoding.GetEncoding(encoding.ToUpper().ToLower());
                                if (e != null)
                                {
                                    System.IO.File.WriteAllText(m_fileName, csvDocumentProperty.CSVDocument, e);
                                }
                                else
                                {
                                    System.IO.File.WriteAllText(m_fileName, csvDocumentProperty.CSVDocument, System.Text.Encoding.UTF8);
                                }
                            }
                        }
                        catch(Exception wex)
                        {
                            // The error is reported and Result becomes false, but the
                            // CreatedDocument assignment below still runs, because it sits outside
                            // the try block.
                            Debugger.Output(this, String.Format("{0}: Writing the output file '{1}' reported an error: '{2}'", this.GetType().Name, m_fileName, wex.Message));
                            Result.Set(context, false);
                        }
                    }
                    if (CreatedDocument != null)
                    {
                        CreatedDocument.Set(context, csvDocumentProperty.CSVDocument);
                    }
                }
            }
        }
        /// <summary>
        /// Tells the runtime that this activity may go idle while its children are pending.
        /// </summary>
        protected override bool CanInduceIdle
        {
            get { return true; }
        }

        /// <summary>
        /// Index of the child currently running. It is an implementation variable, so each
        /// execution of the activity has its own copy, starting at 0.
        /// </summary>
        private Variable<int> current = new Variable<int> { Default = 0 };
    }
}
