/*
 * Builds bracketed SQL object names for meta classes from up to five parts: the module name with a
 * dot, a sandbox prefix, a type prefix, the class name and an "@" tenant suffix. Each part is
 * computed separately and is empty when it does not apply. The prefix properties are virtual, so a
 * subclass can change the naming scheme while reusing CreateName.
 */
using CYVIVEX.Kernel;
using CYVIVEX.Interface;
using System.Reflection;
using System.Security.Permissions;

namespace CYVIVEX.Data
{   
    internal class TableNameManager : ITableNameManager
    {
        private const string SYSTEM_TABLE_PREFIX = "UST_";
        private const string CONTENT_TABLE_PREFIX = "UCT_";
        private const string RELATION_TABLE_PREFIX = "URT_";
        private const string PROXY_TABLE_PREFIX = "PXT_";
        private const string SANDBOX_VIEW_PREFIX = "SBV_";
        private const string MODULE_DELIMETER = ".";
        private const string TENANT_DELIMETER = "@";
        
        public virtual string SystemPrefix { get { return SYSTEM_TABLE_PREFIX; } }
        public virtual string ContentPrefix { get { return CONTENT_TABLE_PREFIX; } }
        public virtual string RelationPrefix { get { return RELATION_TABLE_PREFIX; } }

        public virtual string ProxyPrefix { get { return PROXY_TABLE_PREFIX; } }

        public virtual string SandboxPrefix { get { return SANDBOX_VIEW_PREFIX; } }

        /// <summary>
        /// The sandbox prefix applies only outside live mode and never to system objects.
        /// </summary>
        private string EvaluateSandBoxPrefix(MetaClass mClass, bool calcLiveMode)
        {
            if (mClass != null)
            {
                if (!calcLiveMode && !mClass.IsSystemObject)
                {
                    return SandboxPrefix;
                }
            }
            return "";
        }

        /// <summary>
        /// Checks run in the order relation, proxy, system, so a relation class that is also a
        /// system object gets the relation prefix. Every other non-null class gets the content
        /// prefix.
        /// </summary>
        private string EvaluatePrefix(MetaClass mClass)
        {
            if (mClass != null)
            {
                if (mClass.IsRelationData)
                {
                    return RelationPrefix;
                }
                else if (mClass is MetaProxy)
                {
                    return ProxyPrefix;
                }
                else if (mClass.IsSystemObject)
                {
                    return SystemPrefix;
                }
                return ContentPrefix;
            }
            return "";
        }

        private string EvaluateModulePrefix(MetaClass mClass)
        {
            if (mClass != null)
            {
                if (!string.IsNullOrEmpty(mClass.ModuleName))
                {
                    return string.Format("{0}{1}", mClass.ModuleName, MODULE_DELIMETER);
                }
            }
            return "";
        }

        /// <summary>
        /// Adds "@" and the tenant's KEY only when the class has a tenant.
        /// </summary>
        private string EvaluateTenantSuffix(MetaClass mClass)
        {
            if (mClass != null)
            {
                if (mClass.Tenant != null)
                {
                    return string.Format("{0}{1}", TENANT_DELIMETER, mClass.Tenant.KEY);
                }
            }
            return "";
        }

        /// <summary>
        /// An explicit liveMode overrides the class's ReleasedToLiveMode. For example, a non-system
        /// content class "Order" in module "Sales" with no tenant gives "[Sales.SBV_UCT_Order]"
        /// when liveMode is false and "[Sales.UCT_Order]" when it is true.
        /// </summary>
        public virtual string CreateName(MetaClass mClass, bool? liveMode = null)
        {
            if (mClass == null)
            {
                // A null class raises the assertion; if that call returns, the result is an empty
                // name.
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), (int)EK.Data, this);
                return "";
            }

            var calcLiveMode = mClass.ReleasedToLiveMode;
            if (liveMode != null)
            {
                calcLiveMode = (bool)liveMode;
            }
            return string.Format("[{0}{1}{2}{3}{4}]", EvaluateModulePrefix(mClass)
                , EvaluateSandBoxPrefix(mClass, calcLiveMode)
                , EvaluatePrefix(mClass)
                , mClass.Name
                , EvaluateTenantSuffix(mClass));
        }
    }
}
