using System;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Builds the names of the virtual import/export properties a meta proxy property creates for a
    /// name: "IMP_" or "EXP_" for the direction, followed by "REF_" for the reference copy, e.g.
    /// "IMP_REF_NAME" (the same scheme as the IMP_SYSMP_UID / IMP_REF_SYSMP_UID / EXP_SYSMP_UID fields).
    /// </summary>
    public static class ProxyPropertyDescriptor
    {
        private const String IMPORT_PREFIX = "IMP_";
        private const String EXPORT_PREFIX = "EXP_";
        private const String REFERENCE_PREFIX = "REF_";

        public static String AssemblePropertyName(String propertyName, Boolean import, Boolean asReference)
        {
            return (import ? IMPORT_PREFIX : EXPORT_PREFIX) + (asReference ? REFERENCE_PREFIX : String.Empty) + propertyName;
        }

        /// <summary>
        /// The name of the reference copy for the direction.
        /// </summary>
        public static String AssemblePropertyName(String propertyName, Boolean import)
        {
            return AssemblePropertyName(propertyName, import, true);
        }

        public static String CreateImportPropertyName(String propertyName)
        {
            return AssemblePropertyName(propertyName, true, false);
        }

        public static String CreateExportPropertyName(String propertyName)
        {
            return AssemblePropertyName(propertyName, false, false);
        }

        /// <summary>
        /// Takes the plain property name out of an import property name ("IMP_NAME" or "IMP_REF_NAME");
        /// false for any other name.
        /// </summary>
        public static Boolean TryExtractPropertyName(String importPropertyName, out String propertyName)
        {
            propertyName = null;
            if (!String.IsNullOrEmpty(importPropertyName) && importPropertyName.StartsWith(IMPORT_PREFIX, StringComparison.Ordinal))
            {
                propertyName = importPropertyName.Substring(IMPORT_PREFIX.Length);
                if (propertyName.StartsWith(REFERENCE_PREFIX, StringComparison.Ordinal))
                {
                    propertyName = propertyName.Substring(REFERENCE_PREFIX.Length);
                }
                return propertyName.Length > 0;
            }
            return false;
        }
    }
}
