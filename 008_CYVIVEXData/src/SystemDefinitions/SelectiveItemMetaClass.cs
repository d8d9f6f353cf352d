/*
 * Defines the meta class for selective items in the System.List namespace under a fixed UID, tied
 * to the SelectiveItem system object. The constructor declares one metaproperty, the item value,
 * and sets DataRow.ModeFilter as its ModeAddressing value. Inheritance is the environment's
 * MetaRoot meta class, resolved on each read. The class type is always BufferedClass, and both
 * runtime-type overrides return SelectiveItem.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class SelectiveItemMetaClass : SystemDesignMetaClass
    {
        private const string NAME = "SELECTIVEITEM";
        private const string NAMESPACE = "System.List";
        private const string DESCRIPTION = "Selective items";
        /// <summary>
        /// Identity passed to InitUidAndEnvironment.
        /// </summary>
        public static new System.Guid UID = System.Guid.Parse("db754e7c-1c07-48ea-87af-447ab22a59d0");

        public SelectiveItemMetaClass(CYVIVEXEnvironment environment)
        {
            this.InitUidAndEnvironment(SelectiveItemMetaClass.UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);
            //
            // define metaproperties (add metaproperty to the list for each required property)
            //
            this.SetSystemObject(SystemObjects.SelectiveItem);

            // The value property is the only one declared, and the call below configures it.
            DefineMetaProperties(new List<Guid>()
            {
                MainSystemMetaProperties.PROPERTY_UID_SLI_VALUE
            });

            // Uses DataRow.ModeFilter with -1 as the last argument, the same as the rule meta
            // classes.
            this.SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_SLI_VALUE, SystemStrings.ModeAddressing, DataRow.ModeFilter, -1);
        }

        public override MetaClass Inheritance
        {
            get
            {
                // Looked up through the environment each time.
                return this.Environment.GetSystemMetaClass(SystemObjects.MetaRoot);
            }
            set
            {
                // Assignment throws, so the parent cannot be replaced.
                throw new NotImplementedException();
            }
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                return MetaClassTypes.BufferedClass;
            }
            // Setter ignores its value; BufferedClass is always returned.
            set { }
        }

        public override Type GetRuntimeType()
        {
            return typeof(SelectiveItem);
        }

        public override Type GetSystemRuntimeType()
        {
            // Same type as GetRuntimeType above.
            return typeof(SelectiveItem);
        }
    }
}
