/*
 * Declares six text properties for the interface namespace held in NS_SYSTEM_INTERFACE_COMOS and
 * returns them as a new list on each call to DefineSystemMetaProperties. Every property comes from
 * the same general factory call with PropertyTypes.Text, false and 0, so the six differ only in
 * name, Guid and Description. The Guid fields are grouped before the name constants, and each
 * PROPERTY_UID_X belongs with the PROPERTY_NAME_X of the same suffix. Adding a property means a
 * new name and Guid pair, a factory call, a Description and an Add.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class ComosMetaProperties
    {
        public const string NS_SYSTEM_INTERFACE_COMOS = "System.Interface.Comos";
        /// <summary>
        /// These are static initializers, so they run when the type is initialized. A malformed
        /// literal would make Guid.Parse throw, and that would surface as a type initialization
        /// failure on first use of the class. Guid.Parse ignores hex case, so these lower-case
        /// literals parse like the upper-case ones in the other classes.
        /// </summary>
        public static Guid PROPERTY_UID_COMOS_UID = Guid.Parse("b8c79b70-9b43-4216-806a-b2e5e062ad61");
        public static Guid PROPERTY_UID_COMOS_NAME = Guid.Parse("80a992b7-78e0-4ca7-945e-bece2356e319");
        public static Guid PROPERTY_UID_TEMPLATE_UID = Guid.Parse("2836ba39-dc94-4529-9f34-d788cce07730");
        public static Guid PROPERTY_UID_CLASS = Guid.Parse("a8c00826-474c-41e9-940b-e1d5bdd21c86");
        public static Guid PROPERTY_UID_SYSTEMFULLNAME = Guid.Parse("7fa3d93f-2955-4f7f-b056-43fb83ba96ef");
        public static Guid PROPERTY_UID_CLASSIFICATION = Guid.Parse("9d668311-bfa5-4a38-92df-bce2064b6155");

        /// <summary>
        /// Pair each name with the Guid above it by suffix; for example, PROPERTY_NAME_CLASS goes
        /// with PROPERTY_UID_CLASS.
        /// </summary>
        public const string PROPERTY_NAME_COMOS_UID = "COMOS_UID";
        public const string PROPERTY_NAME_COMOS_NAME = "COMOS_NAME";
        public const string PROPERTY_NAME_TEMPLATE_UID = "TEMPLATE_UID";
        public const string PROPERTY_NAME_CLASS = "CLASS";
        public const string PROPERTY_NAME_SYSTEMFULLNAME = "SYSTEMFULLNAME";
        public const string PROPERTY_NAME_CLASSIFICATION = "CLASSIFICATION";

        /// <summary>
        /// Every call creates a fresh list and runs all six factory calls again.
        /// </summary>
        public static CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment)
        {
            CYVIVEXClassList<MetaProperty> result = new CYVIVEXClassList<MetaProperty>();

            // The same call shape repeats for all six properties; only the name, the Guid and the
            // description change from block to block.
            MetaProperty PROPERTY_COMOS_UID = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.Text,
                PROPERTY_NAME_COMOS_UID,
                NS_SYSTEM_INTERFACE_COMOS,
                PROPERTY_UID_COMOS_UID,
                false,
                0);
            PROPERTY_COMOS_UID.Description = "Comos UID";

            MetaProperty PROPERTY_COMOS_NAME = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.Text,
                PROPERTY_NAME_COMOS_NAME,
                NS_SYSTEM_INTERFACE_COMOS,
                PROPERTY_UID_COMOS_NAME,
                false,
                0);
            PROPERTY_COMOS_NAME.Description = "Comos Name";

            MetaProperty PROPERTY_TEMPLATE_UID = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.Text,
                PROPERTY_NAME_TEMPLATE_UID,
                NS_SYSTEM_INTERFACE_COMOS,
                PROPERTY_UID_TEMPLATE_UID,
                false,
                0);
            PROPERTY_TEMPLATE_UID.Description = "Template UID";

            MetaProperty PROPERTY_CLASS = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.Text,
                PROPERTY_NAME_CLASS,
                NS_SYSTEM_INTERFACE_COMOS,
                PROPERTY_UID_CLASS,
                false,
                0);
            PROPERTY_CLASS.Description = "Class identifier";

            MetaProperty PROPERTY_SYSTEMFULLNAME = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.Text,
                PROPERTY_NAME_SYSTEMFULLNAME,
                NS_SYSTEM_INTERFACE_COMOS,
                PROPERTY_UID_SYSTEMFULLNAME,
                false,
                0);
            PROPERTY_SYSTEMFULLNAME.Description = "Systemfullname";
            
            MetaProperty PROPERTY_CLASSIFICATION = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.Text,
                PROPERTY_NAME_CLASSIFICATION,
                NS_SYSTEM_INTERFACE_COMOS,
                PROPERTY_UID_CLASSIFICATION,
                false,
                0);
            PROPERTY_CLASSIFICATION.Description = "Classification";

            // The result order follows these Add calls, which match the declaration order of the
            // Guid and name constants.
            result.Add(PROPERTY_COMOS_UID);
            result.Add(PROPERTY_COMOS_NAME);
            result.Add(PROPERTY_TEMPLATE_UID);
            result.Add(PROPERTY_CLASS);
            result.Add(PROPERTY_SYSTEMFULLNAME);
            result.Add(PROPERTY_CLASSIFICATION);

            return result;
        }

    }
}
