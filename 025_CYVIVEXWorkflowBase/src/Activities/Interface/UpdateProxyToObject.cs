/*
 * Pulls the data of one Proxy into its CYVIVEX object through the proxy's ProxyManager. The
 * returned ProxyUpdateInformation is passed on, and its Successfull flag becomes the result.
 */
using System.Activities;

using CYVIVEX.Kernel;
using CYVIVEX.Interface;
using CYVIVEX.WorkflowBase;
using CYVIVEX.WorkflowBase.Attributes;

namespace CYVIVEX.WorkflowBase.Activities.Interface
{
    [Category("CYVIVEX Data Exchange")]
    public class UpdateProxyToObject : NativeActivity<bool>, IUBIKActivity
    {
        // Arguments
        [RequiredArgument]
        public InArgument<Proxy> ProxyObject { get; set; }
        public OutArgument<ProxyUpdateInformation> UpdateInformation { get; set; }

        protected override void Execute(NativeActivityContext context)
        {
            Proxy myProxy = ProxyObject.Get(context);
            ProxyManager manager;
            ProxyUpdateInformation retVal;
            bool result = false;

            // Without a manager UpdateInformation stays unset and the result is false.
            if (Utilities.TryGetProxyManager(myProxy, out manager))
            {
                retVal = manager.UpdateProxyToCyvivex(myProxy);
                UpdateInformation.Set(context, retVal);
                result = retVal.Successfull;
            }
            else
                result = false;
            
            Result.Set(context, result);
        }

    }
}
