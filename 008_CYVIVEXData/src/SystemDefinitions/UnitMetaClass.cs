/*
 * Defines the system meta class for unit objects. The constructor sets its uid, environment and
 * strings, marks it as the UNIT system object, attaches five meta properties by uid and then sets
 * a relation property value on each of them. Inheritance fetches the environment's system
 * META_CLASS on each read, the class type is CLASSTYPE_UNIT, and both runtime type methods return
 * Unit.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class UnitMetaClass : SystemDesignMetaClass
    {
        private const string NAME = "UNIT";
        private const string NAMESPACE = "System.Unit";
        private const string DESCRIPTION = "Units";

        /// <summary>
        /// Parsed once when the type is initialized; InitUidAndEnvironment takes it as this meta
        /// class's identity.
        /// </summary>
        public static Guid UID = Guid.Parse("5a1fe54d-2512-47ca-a24a-dc27e2d38d7f");

        public UnitMetaClass(CYVIVEXEnvironment environment)
        {
            this.InitUidAndEnvironment(UnitMetaClass.UID, environment);
            this.InitStrings(UnitMetaClass.NAME, UnitMetaClass.NAMESPACE, UnitMetaClass.DESCRIPTION);

            SetSystemObject(SystemObjects.UNIT);

            DefineMetaProperties(new List<Guid>()
            { 
                MainSystemMetaProperties.PROPERTY_UID_SYMBOL, 
                MainSystemMetaProperties.PROPERTY_UID_BASEUNIT, 
                MainSystemMetaProperties.PROPERTY_UID_QSYMBOL,
                MainSystemMetaProperties.PROPERTY_UID_DSYMBOL,
                MainSystemMetaProperties.PROPERTY_UID_QUANTITY
            });

            // Each call names one of the properties defined just above; the symbol property gets 0
            // as third argument while the other four get 10, and all five share LINE_0 and -1.
            this.SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_SYMBOL, SystemStrings.LINE_0, 0, -1);
            this.SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_BASEUNIT, SystemStrings.LINE_0, 10, -1);
            this.SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_QSYMBOL, SystemStrings.LINE_0, 10, -1);
            this.SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_DSYMBOL, SystemStrings.LINE_0, 10, -1);
            this.SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_QUANTITY, SystemStrings.LINE_0, 10, -1);
        }


        public override MetaClass Inheritance
        {
            get { return this.Environment.GetSystemMetaClass(SystemObjects.META_CLASS); }
            // Replacing the parent is not supported; any assignment throws NotImplementedException
            // at runtime.
            set { throw new NotImplementedException(); }
        }

        public override MetaClassTypes ClassType
        {
            get { return MetaClassTypes.CLASSTYPE_UNIT; }
            set {}
        }

        
        public override Type GetRuntimeType()
        {
            return typeof(Unit);
        }

        public override Type GetSystemRuntimeType()
        {
            return typeof(Unit);
        }
    }  
}
