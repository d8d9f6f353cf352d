/*
 * Pushes CYVIVEX object data out to a whole list of proxies in a single ProxyManager call. The
 * result is true when any export information comes back; a null or empty list gives false and
 * leaves ExportInformation unset.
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
    public class UpdateProxyListFromObjects : NativeActivity<bool>, IUBIKActivity
    {
        // Arguments
        [RequiredArgument]
        public InArgument<CYVIVEXClassList<Proxy>> ProxyObjects { get; set; }
        public OutArgument<List<ProxyExportInformation>> ExportInformation { get; set; }


        protected override void Execute(NativeActivityContext context)
        {
            CYVIVEXClassList<Proxy> myProxies = ProxyObjects.Get(context);
            ProxyManager manager;
            bool retVal = false;
            List<ProxyExportInformation> exportInformation;
            
            if (myProxies != null && myProxies.Count > 0)
            {
                // Only the first proxy is used to find the manager, and that manager then receives
                // the entire list.
                if (Utilities.TryGetProxyManager(myProxies[0], out manager))
                {
                    exportInformation = manager.UpdateCyvivexToProxy(myProxies);
                    ExportInformation.Set(context, exportInformation);
                    // True means at least one entry was returned, not that every proxy succeeded;
                    // check each entry for that.
                    retVal = (exportInformation.Count > 0);

                }
            }
            
            Result.Set(context, retVal);
        }

    }
}
