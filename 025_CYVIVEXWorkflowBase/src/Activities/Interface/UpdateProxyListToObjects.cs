/*
 * Pulls proxy data into the CYVIVEX objects for a whole list of proxies in a single ProxyManager
 * call. The result is true when any update information comes back; a null or empty list gives
 * false and leaves UpdateInformation unset.
 */
using System.Activities;
using System.Collections.Generic;

using CYVIVEX.Kernel;
using CYVIVEX.Interface;
using CYVIVEX.WorkflowBase;
using CYVIVEX.WorkflowBase.Attributes;

namespace CYVIVEX.WorkflowBase.Activities.Interface
{
    [Category("CYVIVEX Data Exchange")]
    public class UpdateProxyListToObjects : NativeActivity<bool>, IUBIKActivity
    {
        // Arguments
        [RequiredArgument]
        public InArgument<CYVIVEXClassList<Proxy>> ProxyObjects { get; set; }
        public OutArgument<List<ProxyUpdateInformation>> UpdateInformation { get; set; }


        protected override void Execute(NativeActivityContext context)
        {
            CYVIVEXClassList<Proxy> myProxies = ProxyObjects.Get(context);
            ProxyManager manager;
            bool retVal = false;
            List<ProxyUpdateInformation> updateInformation;

            if (myProxies != null && myProxies.Count > 0)
            {
                // The manager found for the first proxy handles every proxy in the list.
                if (Utilities.TryGetProxyManager(myProxies[0], out manager))
                {
                    updateInformation = manager.UpdateProxyToCyvivex(myProxies);
                    UpdateInformation.Set(context, updateInformation);
                    // True means at least one entry was returned; the success of each proxy has to
                    // be read from its own entry.
                    retVal = (updateInformation.Count > 0);

                }
            }
            
            Result.Set(context, retVal);
        }

    }
}
