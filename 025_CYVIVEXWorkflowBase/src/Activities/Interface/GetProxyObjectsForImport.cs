using System.Activities;
using CYVIVEX.Interface.Scanner;
using CYVIVEX.WorkflowBase.Attributes;
using CYVIVEX.Interface;
using CYVIVEX.Kernel;

namespace CYVIVEX.WorkflowBase.Activities.Interface
{
    /// <summary>Scans the CYVIVEX data model for [Proxy] instances that are currently declared to be importable.</summary>
    [Category("CYVIVEX Data Exchange")]
    public class GetProxyObjectsForImport : NativeActivity<CYVIVEXClassList<Proxy>>, IUBIKActivity
    {
        /// <summary>Meta-Proxy class of the import operation.</summary>
        [RequiredArgument]
        public InArgument<MetaProxy> MetaProxy { get; set; }
        /// <summary>Status of a proxy object to filter for.</summary>
        public InArgument<ProxyImportStatus> ImportStatus { get; set; }

        /// <summary>
        /// Picks between two scanners: without a status every importable proxy of the meta proxy is
        /// returned, with one only proxies in that import status.
        /// </summary>
        protected override void Execute(NativeActivityContext context)
        {
            MetaProxy metaProxy = MetaProxy.Get(context);
            ProxyImportStatus status = ImportStatus.Get(context);

            // An unbound ImportStatus argument still yields the enum's default value, so an empty
            // expression is treated as "no filter" explicitly instead of trusting that default.
            if (ImportStatus.Expression == null)
                status = ProxyImportStatus.NULL;

            if (status == ProxyImportStatus.NULL)
            {
                // no specific status declared - return all proxy objects
                var scanner = new ProxyImportScanner(metaProxy);
                Result.Set(context, scanner.Scan());
            }
            else
            {
                // consider only proxy objects with the given status
                var scanner = new ProxyByImportStatusScanner(metaProxy, status);
                Result.Set(context, scanner.Scan());
            }
        }
    }
}
