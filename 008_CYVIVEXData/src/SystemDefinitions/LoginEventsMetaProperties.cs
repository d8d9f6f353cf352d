/*
 * Builds three properties in the System.Main.Base namespace, two integers and one string, each
 * from a UID/name constant pair, and returns them in one new list. Both integer properties are
 * bound through SetSelectiveList to a system UID obtained from SystemUIDProvider.
 */
using System;

using CYVIVEX.Data;
using CYVIVEX.Kernel;
using CYVIVEX.Data.Initialize;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class LoginEventsMetaProperties
    {
        public static Guid PROPERTY_UID_STATUS = Guid.Parse("EEF598B1-7ABA-4BCB-9637-FF69A1DC8001");
        public const string PROPERTY_NAME_STATUS = "STATUS";

        public static Guid PROPERTY_UID_EVENT_DESCR = Guid.Parse("CC31DD2A-E1ED-4C47-A438-8F5BAE3354D8");
        public const string PROPERTY_NAME_EVENT_DESCR = "EVENT_DESCR";

        public static Guid PROPERTY_UID_PROP_LEVEL = Guid.Parse("F26287F6-05E4-44FA-8984-46346B910919");
        public const string PROPERTY_NAME_PROP_LEVEL = "LEVEL";

        public const string NS_SYSTEM_MAIN_BASE = "System.Main.Base";

        public static CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment)
        {
            CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();

            var status = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, PROPERTY_NAME_STATUS, NS_SYSTEM_MAIN_BASE, PROPERTY_UID_STATUS, false);
            status.Description = "Status";
            // The selective list is found by converting the kernel object constant
            // OBJ_SELL_LOGIN_RESULT to its system UID through SystemUIDProvider. The level
            // property below does the same with OBJ_SELL_LOGIN_PRIORITY.
            status.SetSelectiveList(SystemUIDProvider.GetSystemUID(CYVIVEX.Kernel.SystemObjects.OBJ_SELL_LOGIN_RESULT));
            
            // Built through the string factory with the two numeric arguments 0 and 2000, where
            // the OPC UA formatting culture property passes 0 and 255.
            var description = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(environment, PROPERTY_NAME_EVENT_DESCR, NS_SYSTEM_MAIN_BASE, PROPERTY_UID_EVENT_DESCR, false, 0, 2000);
            description.Description = "Event Description";
                
            var loglevel = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, PROPERTY_NAME_PROP_LEVEL, NS_SYSTEM_MAIN_BASE, PROPERTY_UID_PROP_LEVEL, false);
            loglevel.Description = "Level/Priority";
            loglevel.SetSelectiveList(SystemUIDProvider.GetSystemUID(CYVIVEX.Kernel.SystemObjects.OBJ_SELL_LOGIN_PRIORITY));

            // The return order is status, description, level, matching creation order.
            metaProperties.Add(status);
            metaProperties.Add(description);
            metaProperties.Add(loglevel);

            return metaProperties;
        }
    }
}
