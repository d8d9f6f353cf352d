/*
 * Defines the meta class for selective lists under a fixed UID, tied to the SelectiveList system
 * object. The constructor declares a single type metaproperty and sets DataRow.ModeFilter as its
 * ModeAddressing value. Inheritance is the environment's MetaRoot meta class, resolved on each
 * read. The class type is always SelectiveList, and both runtime-type overrides return
 * SelectiveList. Its items use the separate SelectiveItem meta class.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class SelectiveListMetaClass : SystemDesignMetaClass
    {
        private const string NAME = "SELECTIVELIST";
        private const string NAMESPACE = "System.List";
        private const string DESCRIPTION = "Selective lists";
        /// <summary>
        /// Identity passed to InitUidAndEnvironment.
        /// </summary>
        public static new System.Guid UID = System.Guid.Parse("51814396-d414-4d04-8ae2-c4a2c642727f");

        public SelectiveListMetaClass(CYVIVEXEnvironment environment)
        {
            this.InitUidAndEnvironment(SelectiveListMetaClass.UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);
            //
            // define metaproperties (add metaproperty to the list for each required property)
            //
            this.SetSystemObject(SystemObjects.SelectiveList);

            // The type property is the only one declared, and it is configured just below.
            DefineMetaProperties(new List<Guid>()
            {
                MainSystemMetaProperties.PROPERTY_UID_TYPE
            });

            // Gets DataRow.ModeFilter with -1 as the last argument.
            this.SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_TYPE, SystemStrings.ModeAddressing, DataRow.ModeFilter, -1);
        }

        public override MetaClass Inheritance
        {
            get
            {
                // Fetched from the environment on every read.
                return this.Environment.GetSystemMetaClass(SystemObjects.MetaRoot);
            }
            set
            {
                // Assignment throws, so the getter is the only source of the parent.
                throw new NotImplementedException();
            }
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                return MetaClassTypes.SelectiveList;
            }
            // Writes are discarded, so the type stays SelectiveList.
            set { }
        }

        public override Type GetRuntimeType()
        {
            return typeof(SelectiveList);
        }

        public override Type GetSystemRuntimeType()
        {
            // Same type as GetRuntimeType above.
            return typeof(SelectiveList);
        }
    }
}
