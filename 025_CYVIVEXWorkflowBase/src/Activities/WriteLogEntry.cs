/*
 * Writes a workflow log entry for an optional object, with an id, text and title, and returns the
 * text as Result.
 */
using System;
using System.Activities;

using CYVIVEX.Kernel;
using CYVIVEX.WorkflowBase.Attributes;
using CYVIVEX.WorkflowBase.Designers;

namespace CYVIVEX.WorkflowBase.Activities
{
	[Category("CYVIVEX ControlFlow")]
    [System.ComponentModel.Designer(typeof(CYVIVEXDefaultActivityDesigner))]
    public class WriteLogEntry : NativeActivity<String>, IUBIKActivity
	{
        public InArgument<BaseClass> CYVIVEXObject { get; set; }

        // optional
        public InArgument<Int32> LogId { get; set; }
		public InArgument<string> Text { get; set; }
		public InArgument<string> Title { get; set; }


		protected override void Execute(NativeActivityContext context)
		{
			BaseClass obj = CYVIVEXObject.Get(context);
			string s = Text.Get(context);
			string t = Title.Get(context);
			int logid = LogId.Get(context);

			// An empty or whitespace title is passed as null, so the kernel never receives a blank
			// title.
			if (String.IsNullOrWhiteSpace(t)) t = null;

			CYVIVEXKernel.LogWorkflowOutput(logid, s, obj, t);
			// Result echoes the text as passed in, null included.
			this.Result.Set(context, s);
		}
	}
}
