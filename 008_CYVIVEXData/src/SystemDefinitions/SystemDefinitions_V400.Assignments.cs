using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    internal partial class SystemDefinitions_V400 : SystemDefinitionsBase
    {
        /// <summary>
        /// Registers every stored system object assignment (KEY, UID, METAUID) with the
        /// environment, like InitializeSystemStrings does for the strings. Only records of the
        /// mapping class itself are taken; the customized ones are registered by
        /// InitializeCustomSystemObjectAssignments.
        /// </summary>
        protected void InitializeSystemObjectAssignments(SystemObjectMappingMetaClass mc, CYVIVEXEnvironment environment)
        {
            foreach (BaseClass c in environment.CYVIVEXDataFactory().GetBaseObjects(mc))
            {
                if (c.MetaClass != null && c.MetaClass.UID.Equals(SystemObjectMappingMetaClass.UID))
                {
                    environment.AddSystemObject(c.GetValue<int>(MainSystemMetaProperties.PROPERTY_NAME_KEY),
                        c.GetValue<Guid>(MainSystemMetaProperties.PROPERTY_NAME_IDENTIFIER),
                        c.GetValue<Guid>(MainSystemMetaProperties.PROPERTY_NAME_META_IDENTIFIER), null, null);
                }
            }
        }

        /// <summary>
        /// Registers every stored customized assignment with its system object and its
        /// customizable counterpart (CUSTOMIZED_UID, CUSTOMIZED_METAUID).
        /// </summary>
        protected void InitializeCustomSystemObjectAssignments(CustomizedSystemObjectMappingMetaClass mc, CYVIVEXEnvironment environment)
        {
            foreach (BaseClass c in environment.CYVIVEXDataFactory().GetBaseObjects(mc))
            {
                Guid customUid;
                Guid customMetaUid;
                environment.AddSystemObject(c.GetValue<int>(MainSystemMetaProperties.PROPERTY_NAME_KEY),
                    c.GetValue<Guid>(MainSystemMetaProperties.PROPERTY_NAME_IDENTIFIER),
                    c.GetValue<Guid>(MainSystemMetaProperties.PROPERTY_NAME_META_IDENTIFIER),
                    c.TryGetValue(MainSystemMetaProperties.PROPERTY_NAME_CUSTOMIZED_UID, out customUid) && customUid != Guid.Empty ? customUid : null,
                    c.TryGetValue(MainSystemMetaProperties.PROPERTY_NAME_CUSTOMIZED_METAUID, out customMetaUid) && customMetaUid != Guid.Empty ? customMetaUid : null);
            }
        }
    }
}
