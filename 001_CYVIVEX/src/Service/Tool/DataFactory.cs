using CYVIVEX.Kernel;

namespace CYVIVEX.Service.Tool
{
    /// <summary>
    /// Creates the contract instance that a client of the given service version understands: the
    /// newest contract version not above the client's.
    /// </summary>
    public static class DataFactory
    {
        public static CyvivexContent CreateCyvivexContentInstance(ServiceVersions version)
        {
            if (version >= ServiceVersions.V260)
                return new CYVIVEX.Service.DTO.V260.CyvivexContent();
            if (version >= ServiceVersions.V240)
                return new CYVIVEX.Service.DTO.V240.CyvivexContent();
            return new CyvivexContent();
        }

        /// <summary>
        /// From V262 on, Guid properties get their own contract (with a filter query).
        /// </summary>
        public static MetaProperty CreateMetaPropertyInstance(ServiceVersions version, PropertyTypes propertyType)
        {
            if (version >= ServiceVersions.V262)
                return propertyType == PropertyTypes.Guid
                    ? new CYVIVEX.Service.DTO.V262.GuidMetaProperty(version)
                    : new CYVIVEX.Service.DTO.V262.MetaProperty(version);
            if (version >= ServiceVersions.V244)
                return new CYVIVEX.Service.DTO.V244.MetaProperty(version);
            if (version >= ServiceVersions.V213)
                return new CYVIVEX.Service.DTO.V213.MetaProperty(version);
            if (version >= ServiceVersions.V212)
                return new CYVIVEX.Service.DTO.V212.MetaProperty(version);
            return new MetaProperty(version);
        }

        /// <summary>
        /// From V260 on, an authentication result can carry error information; from V480 on, the licence state.
        /// </summary>
        public static DTO.V223.AuthenticationResult CreateAuthenticationResult(ServiceVersions version)
        {
            if (version >= ServiceVersions.V480)
                return new CYVIVEX.Service.DTO.V480.AuthenticationResult();
            if (version >= ServiceVersions.V260)
                return new CYVIVEX.Service.DTO.V260.AuthenticationResult();
            return new CYVIVEX.Service.DTO.V223.AuthenticationResult();
        }

        public static SelectiveList CreateSelectiveListInstance(ServiceVersions version)
        {
            return new SelectiveList(version);
        }
    }
}
