using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.Models.ACM;
using CYVIVEX.SmartModelling.Common.SmartModels.Models.Proxy;

namespace CYVIVEX.SmartModelling.Common
{
    /// <summary>
    /// The file extension of the studio document a smart model is edited in: meta proxies in a
    /// proxy graph (.smmpx), meta classes in an inheritance graph (.smmeta), applications,
    /// contexts and scopes in an application graph (.smapp).
    /// </summary>
    public static class ExtensionBrain
    {
        private const string MetaProxyGraphExtension = ".smmpx";
        private const string InheritanceGraphExtension = ".smmeta";
        private const string ApplicationGraphExtension = ".smapp";

        /// <summary>
        /// The extension for the model's kind; null for a model no graph edits.
        /// </summary>
        public static string GetExtensionFromSMObject(SMObject model)
        {
            if (model is SMMetaProxy) return MetaProxyGraphExtension;
            if (model is SMMetaClass) return InheritanceGraphExtension;
            if (model is SMApplication || model is SMContext || model is SMScopedMetaClass || model is SMScopedQuery) return ApplicationGraphExtension;
            return null;
        }
    }
}
