namespace CYVIVEX.Data.SystemDefinitions
{
    internal partial class SystemDefinitions_V400 : SystemDefinitionsBase
    {
        /// <summary>
        /// Namespace of the system meta properties, shared by the property sets that refer to it.
        /// </summary>
        public const string NS_SYSTEM = "System";
    }
}
