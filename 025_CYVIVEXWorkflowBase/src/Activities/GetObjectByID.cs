/*
 * Looks up an object by an ID string relative to a given object, as workflow activities. Both
 * variants pass the object and the ID to Utilities.GetObjectByID. The non-generic one returns a
 * BaseClass. GetObjectByID<T> takes its type from the Result setting and also reports through
 * Success whether the helper found a match.
 */
using System;
using System.Activities;

using CYVIVEX.Kernel;
using CYVIVEX.WorkflowBase.Attributes;
using CYVIVEX.WorkflowBase.Designers;

namespace CYVIVEX.WorkflowBase.Activities
{
    [Category("CYVIVEX Object Primitives")]
    [System.ComponentModel.Designer(typeof(CYVIVEXQueryActivityDesigner))]
    public class GetObjectByID : NativeActivity<BaseClass>, IUBIKActivity
    {
        [RequiredArgument]
        public InArgument<BaseClass> CYVIVEXObject { get; set; }
        [RequiredArgument]
        public InArgument<string> ID { get; set; }

        protected override void Execute(NativeActivityContext context)
        {
            BaseClass result;

            bool success = Utilities.GetObjectByID<BaseClass>(
                cyvivexObject: CYVIVEXObject.Get(context),
                id: ID.Get(context),
                value: out result);

            // Result gets whatever the helper left in the out parameter, whether or not the lookup
            // reported success.
            this.Result.Set(context, result);
        }
    }

    /// <summary>
    /// The GetObjectByiD by Type Activity allows to define a generic type parameter 
    /// which is taken from the Result Parameter settings.
    /// </summary>
    [Category("CYVIVEX Object Primitives")]
    [DisplayName("GetObjectByID<T>")]
    [System.ComponentModel.Designer(typeof(CYVIVEXQueryActivityDesigner))]
    public class GetObjectByID<T> : NativeActivity<T>, IUBIKActivity
    {
        [RequiredArgument]
        public InArgument<BaseClass> CYVIVEXObject { get; set; }
        [RequiredArgument]
        public InArgument<string> ID { get; set; }
        public OutArgument<bool> Success { get; set; }

        protected override void Execute(NativeActivityContext context)
        {
            T result;

            bool success = Utilities.GetObjectByID<T>(
                cyvivexObject: CYVIVEXObject.Get(context),
                id: ID.Get(context),
                value: out result);

            this.Result.Set(context, result);
            // Success carries the helper's return value, so callers need not test Result against
            // the type's default.
            this.Success.Set(context, success);
        }
    }





}
