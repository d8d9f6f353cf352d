/*
 * Exposes derivate creation as a workflow step: the bound meta class creates a new derivate, which
 * becomes the activity result.
 */
using System;
using System.Activities;

using CYVIVEX.WorkflowBase.Attributes;
using CYVIVEX.WorkflowBase.Designers;
using CYVIVEX.Kernel;

namespace CYVIVEX.WorkflowBase.Activities
{
	[Category("CYVIVEX Object Primitives")]
    [System.ComponentModel.Designer(typeof(CYVIVEXDefaultActivityDesigner))]
    public class CreateDerivate : NativeActivity<MetaClass>, IUBIKActivity
	{
        [RequiredArgument]
		public InArgument<MetaClass> MetaClass { get; set; }


		protected override void Execute(NativeActivityContext context)
		{
			MetaClass meta = MetaClass.Get(context);
			// The `as` cast yields null when the created object is not a MetaClass, so Result is
			// null in that case.
			MetaClass derivate = meta.CreateNewDerivate() as MetaClass;
			
			this.Result.Set(context, derivate);
		}
	}
}
