/*
 * Creates a temporary query for the given metaclass, in that metaclass's own environment, and
 * returns it as the activity Result.
 */
using System;
using System.Activities;
using CYVIVEX.WorkflowBase.Attributes;
using System.Runtime.Serialization.Formatters.Binary;
using CYVIVEX.Kernel;
using CYVIVEX.WorkflowBase.Designers;
using System.Windows;
using CYVIVEX.Compiler;
using CYVIVEX.Kernel.Interfaces;
using System.Xml.Xsl;

namespace CYVIVEX.WorkflowBase.Activities
{
    [Category("CYVIVEX Object Primitives")]
    [System.ComponentModel.Designer(typeof(CYVIVEXQueryActivityDesigner))]
    public class CreateSearchQuery : NativeActivity<Query>, IUBIKActivity
    {
        [RequiredArgument]
        public InArgument<MetaClass> MetaClass { get; set; }

        protected override void Execute(NativeActivityContext context)
        {
            // create a new, temporary query                  
            // return query
            MetaClass metaClass = MetaClass.Get(context);
            // A null MetaClass leaves Result unset, so it keeps its default null value and nothing
            // faults.
            if (metaClass != null)
            {
                Query newQuery = Query.CreateTemporaryInstance(metaClass.Environment, metaClass);
                this.Result.Set(context, newQuery);
            }
        }
         
    }
}
