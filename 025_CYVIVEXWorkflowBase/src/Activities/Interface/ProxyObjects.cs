using System;
using System.Collections.Generic;
using System.Activities;
using CYVIVEX.Interface;
using CYVIVEX.WorkflowBase.Attributes;


namespace CYVIVEX.WorkflowBase.Activities.Interface
{
    /// <summary>Adds a single proxy object to the export queue. All references to other proxy objects
    /// required for this task will be resolved automatically.</summary>
    [Category("CYVIVEX Data Exchange")]
    [DisplayName("QueueProxyForExport")]
    public class QueueProxyForExport : NativeActivity<bool>, IUBIKActivity
    {
        /// <summary>The proxy object to be exported.</summary>
        public InArgument<Proxy> ProxyObject { get; set; }

        /// <summary>
        /// Returns false when no proxy is given or no proxy manager can be found for it; otherwise
        /// the queue call's result is returned.
        /// </summary>
        protected override void Execute(NativeActivityContext context)
        {
            bool result = false;
            CYVIVEX.Interface.ProxyManager pm;
            Proxy pr = ProxyObject.Get(context);

            if((pr != null) && Utilities.TryGetProxyManager(pr, out pm))
            {
                // PrepareProxyList builds the list handed to the manager from the single proxy.
                result = (pm.QueueForExport(Utilities.PrepareProxyList(ProxyObject.Get(context), null)));
            }

            Result.Set(context, result);
        }
    }


    /// <summary>Adds a list of proxy objects to the export queue. All references to other proxy objects
    /// required for this task will be resolved automatically.</summary>
    [Category("CYVIVEX Data Exchange")]
    [DisplayName("QueueProxyListForExport")]
    public class QueueProxyListForExport : NativeActivity<bool>, IUBIKActivity
    {
        /// <summary>The proxy object to be exported.</summary>
        public InArgument<List<Proxy>> ProxyObjects { get; set; }

        /// <summary>
        /// The proxy manager is taken from the first proxy of the prepared list, so every proxy in
        /// the list is queued through that one manager.
        /// </summary>
        protected override void Execute(NativeActivityContext context)
        {
            bool result = false;
            CYVIVEX.Interface.ProxyManager pm;
            var pl = Utilities.PrepareProxyList(null, ProxyObjects.Get(context));

            // An empty prepared list queues nothing and returns false.
            if (pl.Count > 0 && Utilities.TryGetProxyManager(pl[0], out pm))
            {
                result = pm.QueueForExport(pl);
            }

            Result.Set(context, result);
        }
    }


    /// <summary>Adds a single proxy object to the import queue. This facility is not meant for manually
    /// queuing objects. It is provided as an alternative for the Queue Import Workflow Action.</summary>
    [Category("CYVIVEX Data Exchange")]
    [DisplayName("QueueForImport")]
    public class QueueProxyForImport : NativeActivity<bool>, IUBIKActivity
    {
        /// <summary>Proxy object to be queued for import.</summary>
        [RequiredArgument]
        public InArgument<Proxy> ProxyObject { get; set; }

        /// <summary>
        /// Same rules as the export variant: a null proxy or a missing proxy manager gives false.
        /// </summary>
        protected override void Execute(NativeActivityContext context)
        {
            bool result = false;
            CYVIVEX.Interface.ProxyManager pm;
            Proxy pr = ProxyObject.Get(context);

            if((pr != null) && Utilities.TryGetProxyManager(pr, out pm))
            {
                result = (pm.QueueForImport(Utilities.PrepareProxyList(pr, null)));
            }
            Result.Set(context, result);
        }
    }


    /// <summary>Adds a list of proxy objects to the import queue. This facility is not meant for manually
    /// queuing objects. It is provided as an alternative for the Queue Import Workflow Action.</summary>
    [Category("CYVIVEX Data Exchange")]
    [DisplayName("QueueProxyListForImport")]
    public class QueueProxyListForImport : NativeActivity<bool>, IUBIKActivity
    {
        /// <summary>Proxy object to be queued for import.</summary>
        [RequiredArgument]
        public InArgument<List<Proxy>> ProxyObjects { get; set; }

        protected override void Execute(NativeActivityContext context)
        {
            bool result = false;
            CYVIVEX.Interface.ProxyManager pm;
            var pl = Utilities.PrepareProxyList(null, ProxyObjects.Get(context));

            // An empty list gives false; the first proxy chooses the manager for the whole list.
            if (pl.Count > 0 && Utilities.TryGetProxyManager(pl[0], out pm))
            {
                result = pm.QueueForImport(pl);
            }
            Result.Set(context, result);
        }
    }
}
