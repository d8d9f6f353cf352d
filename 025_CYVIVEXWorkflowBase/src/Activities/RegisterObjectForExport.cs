/*
 * Registers an object for export with its proxy manager under a given metaproxy. The created proxy
 * is returned in Proxy and success in Result.
 */
using System.Activities;
using CYVIVEX.WorkflowBase.Attributes;
using System.ComponentModel;
using CYVIVEX.WorkflowBase;
using CYVIVEX.Kernel;
using CYVIVEX.WorkflowBase.Designers;
using CYVIVEX.Interface;
using CYVIVEX.Kernel.Content;
using CYVIVEX.Content;

namespace CYVIVEX.WorkflowBase.Activities
{
    [@Category("CYVIVEX Data Exchange")]
    [Designer(typeof(CYVIVEXDefaultActivityDesigner))]
    public class RegisterObjectForExport : NativeActivity<bool>, IUBIKActivity
    {
        [RequiredArgument]
        public InArgument<BaseClass> CYVIVEXObject { get; set; }

        [RequiredArgument]
        public InArgument<MetaProxy> MetaProxy { get; set; }

        public OutArgument<Proxy> Proxy { get; set; }

        protected override void Execute(NativeActivityContext context)
        {
            bool success = false;
            BaseClass baseClass = CYVIVEXObject.Get(context);
            MetaProxy metaProxy = MetaProxy.Get(context);
            

            // A null object, or one with no proxy manager, leaves Proxy unwritten and Result
            // false.
            if (baseClass != null)
            {
                ProxyManager manager;
                if (CYVIVEX.WorkflowBase.Utilities.TryGetProxyManager(baseClass, out manager))
                {
                    Proxy proxy = null;
                    // The cast to ContentClass throws InvalidCastException for other object types
                    // and is not caught, so the activity faults.
                    success = manager.TryRegisterCyvivexObjectForExport((ContentClass)baseClass, metaProxy, out proxy);
                    Proxy.Set(context, proxy);
                }
            }

            this.Result.Set(context, success);
        }

    }
}
