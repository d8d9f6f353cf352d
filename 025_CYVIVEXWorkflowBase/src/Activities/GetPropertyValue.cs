/*
 * Reads a named property, optionally at an index, from an object into a workflow output and
 * returns true on success. Both classes call Utilities.GetPropertyValue the same way.
 * GetPropertyValue is filed under obsolete activities and returns the value as object, while
 * GetPropertyValue<T> gives a typed Value.
 */
using System;
using System.Activities;

using CYVIVEX.Kernel;
using CYVIVEX.WorkflowBase.Attributes;
using CYVIVEX.WorkflowBase.Designers;

namespace CYVIVEX.WorkflowBase.Activities
{
    [Category("Z Obsolete Activities")]
    [System.ComponentModel.Designer(typeof(CYVIVEXDefaultActivityDesigner))]
    public class GetPropertyValue : NativeActivity<bool>, IUBIKActivity
    {
        [RequiredArgument]
        public InArgument<BaseClass> CYVIVEXObject { get; set; }
        [RequiredArgument]
        public InArgument<string> PropertyName { get; set; }
        public InArgument<int> Index { get; set; }
        public OutArgument<object> Value { get; set; }


        protected override void Execute(NativeActivityContext context)
        {
            bool result = false;
            // When no Index expression is bound, the helper receives -1; otherwise it gets the
            // bound value, so a bound 0 and an unbound Index differ.
            int index = -1;

            if (Index.Expression != null)
            {
                index = Index.Get(context);
            }

            object value;

            result = Utilities.GetPropertyValue<object>(
                CYVIVEXObject.Get(context),
                PropertyName.Get(context),
                index,
                out value);

            // Value is only written on success, so a failed read leaves the output unassigned and
            // the bool result is the only signal.
            if (result)
            {
                Value.Set(context, value);
            }

            this.Result.Set(context, result);
        }
    }

    /// <summary>
    /// Typed counterpart of the obsolete activity; index handling and the result rules are
    /// identical.
    /// </summary>
    [Category("CYVIVEX Object Primitives")]
    [DisplayName("GetPropertyValue")]
    [System.ComponentModel.Designer(typeof(CYVIVEXDefaultActivityDesigner))]
    public class GetPropertyValue<T> : NativeActivity<bool>, IUBIKActivity
    {
        [RequiredArgument]
        public InArgument<BaseClass> CYVIVEXObject { get; set; }
        [RequiredArgument]
        public InArgument<string> PropertyName { get; set; }
        public InArgument<int> Index { get; set; }
        public OutArgument<T> Value { get; set; }

        protected override void Execute(NativeActivityContext context)
        {
            bool result = false;
            int index = -1;

            if (Index.Expression != null)
            {
                index = Index.Get(context);
            }

            T value;

            result = Utilities.GetPropertyValue<T>(
                CYVIVEXObject.Get(context),
                PropertyName.Get(context),
                index,
                out value);

            if (result)
            {
                Value.Set(context, value);
            }

            this.Result.Set(context, result);
        }
    }
}
