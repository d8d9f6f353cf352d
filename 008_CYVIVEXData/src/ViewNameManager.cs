/*
 * Reuses TableNameManager's naming with view prefixes in place of the four table type prefixes.
 * The module, sandbox and tenant parts are inherited unchanged, so a live content class "Order"
 * becomes "[UCV_Order]".
 */
using CYVIVEX.Kernel;
using CYVIVEX.Interface;

namespace CYVIVEX.Data
{
    internal class ViewNameManager : TableNameManager, IViewNameManager
    {
        private const string SYSTEM_VIEW_PREFIX = "USV_";
        private const string CONTENT_VIEW_PREFIX = "UCV_";
        private const string RELATION_VIEW_PREFIX = "URV_";
        private const string PROXY_VIEW_PREFIX = "PXV_";

        public override string SystemPrefix { get { return SYSTEM_VIEW_PREFIX; } }
        public override string ContentPrefix { get { return CONTENT_VIEW_PREFIX; } }
        public override string RelationPrefix { get { return RELATION_VIEW_PREFIX; } }

        public override string ProxyPrefix { get { return PROXY_VIEW_PREFIX; } }
    }
}
