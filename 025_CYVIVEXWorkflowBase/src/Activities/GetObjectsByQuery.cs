/*
 * Evaluates a bound query and returns the whole matching list as Result, with the first entry also
 * exposed through the optional FirstMatch output.
 */
using System;
using System.Activities;
using System.Linq;

using CYVIVEX.Kernel;
using CYVIVEX.WorkflowBase.Attributes;
using CYVIVEX.WorkflowBase.Designers;

namespace CYVIVEX.WorkflowBase.Activities
{
	[Category("CYVIVEX Object Primitives")]
    [System.ComponentModel.Designer(typeof(CYVIVEXQueryActivityDesigner))]
    public class GetObjectsByQuery : NativeActivity<CYVIVEXClassList<BaseClass>>, IUBIKActivity
	{
        [RequiredArgument]
		public InArgument<Query> Query { get; set; }

        public OutArgument<BaseClass> FirstMatch { get; set; }


		protected override void Execute(NativeActivityContext context)
		{
			Query q = Query.Get(context);
			CYVIVEXClassList<BaseClass> list = q.Evaluate();
			
			this.Result.Set(context, list);

			// On an empty list FirstMatch is not assigned at all; otherwise First() picks the
			// list's leading element.
			if (list.Count > 0)
				FirstMatch.Set(context, list.First());
		}
	}


}
