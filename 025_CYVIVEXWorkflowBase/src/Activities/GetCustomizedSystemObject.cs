/*
 * Looks up the environment's customized object for a SystemObjects value and returns it typed as
 * T, with a separate Success flag.
 */
using System;
using System.Activities;
using CYVIVEX.WorkflowBase.Attributes;
using System.Runtime.Serialization.Formatters.Binary;
using CYVIVEX.Kernel;
using System.Windows.Forms;

namespace CYVIVEX.WorkflowBase.Activities
{
    [Category("CYVIVEX Object Primitives")]
    [DisplayName("GetCustomizedSystemObject<T>")]
    public class GetCustomizedSystemObject<T> : NativeActivity<T>, IUBIKActivity
    {
        [RequiredArgument]
        public InArgument<BaseClass> CYVIVEXObject { get; set; }

        [RequiredArgument]
        public InArgument<SystemObjects> SystemObject { get; set; }

        public OutArgument<bool> Success { get; set; }        

        protected override void Execute(NativeActivityContext context)
        {
            T result = default(T);
            BaseClass obj = null;
            bool success = false;
            SystemObjects system = SystemObject.Get(context);
            BaseClass baseClass = CYVIVEXObject.Get(context);
            // Without an object or an environment, nothing is looked up and Success is false.
            if (baseClass != null && baseClass.Environment != null)
            {
                CYVIVEXEnvironment environment = baseClass.Environment;
                success = environment.TryGetCustomizedSystemObject(system, out obj);
                // Success reports only whether the lookup succeeded. If the found object is not a
                // T, Success can still be true while Result is left unset.
                if (success && obj is T)
                {
                    result = (T)((Object)obj);
                }
            }

            Success.Set(context, success);
            // Result is only assigned when there is a non-null value, so on failure it keeps its
            // default.
            if(result != null)
                this.Result.Set(context, result);
        }
    }
}
