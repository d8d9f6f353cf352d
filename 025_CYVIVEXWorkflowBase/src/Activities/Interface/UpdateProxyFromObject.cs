/*
 * Pushes the data of the CYVIVEX object behind a Proxy out to that proxy through its ProxyManager.
 * The returned ProxyExportInformation is passed on, and its Successfull flag becomes the result.
 */
using System.Activities;

using CYVIVEX.Kernel;
using CYVIVEX.Interface;
using CYVIVEX.WorkflowBase;
using CYVIVEX.WorkflowBase.Attributes;

namespace CYVIVEX.WorkflowBase.Activities.Interface
{
    [Category("CYVIVEX Data Exchange")]
    public class UpdateProxyFromObject : NativeActivity<bool>, IUBIKActivity
    {
        // Arguments
        [RequiredArgument]
        public InArgument<Proxy> ProxyObject { get; set; }
        public OutArgument<ProxyExportInformation> ExportInformation { get; set; }

        protected override void Execute(NativeActivityContext context)
        {
            Proxy myProxy = ProxyObject.Get(context);
            ProxyManager manager;
            ProxyExportInformation retVal;
            bool result = false;

            // When no manager is found for the proxy, ExportInformation stays unset and the result
            // is false.
            if (Utilities.TryGetProxyManager(myProxy, out manager))
            {
                retVal = manager.UpdateCyvivexToProxy(myProxy);
                ExportInformation.Set(context, retVal);
                result = retVal.Successfull;
            }
            else
                result = false;
            
            Result.Set(context, result);
        }

    }
}
