/*
 * Defines the SYSREL_CLASSIFICATION relation-data meta class for metaclass-to-classification
 * links. It inherits from the RelationData system class, has the same Connector, Storable and
 * RelationData flags as ApplicationContextRelationDataMetaClass, defines no own properties and
 * uses RelationData as its runtime type.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class ClassificationRelationDataMetaClass : SystemDesignMetaClass
    {
        #region Constants

        private const string NAME = "SYSREL_CLASSIFICATION";
        private const string NAMESPACE = "System.Relation.Data";
        private const string DESCRIPTION = "Metaclass to classification relation data";

        #endregion

        public ClassificationRelationDataMetaClass(CYVIVEXEnvironment environment)
            : base()
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);
            // An empty CYVIVEXClassList<MetaProperty> is passed, so the class gets no own meta
            // properties, and no system-object key is set.
            CYVIVEXClassList<MetaProperty> clsList = new CYVIVEXClassList<MetaProperty>();
            DefineMetaProperties(clsList);

        }

        #region ICyvivexObject Members

        public override MetaClass Inheritance
        {
            get
            {
                // Parent resolved from Environment on each read. The setter throws.
                return Environment.GetSystemMetaClass(SystemObjects.RelationData);
            }
            set
            {
                throw new NotImplementedException();
            }
        }



        /// <summary>
        /// Fix the property Type of the object described
        /// </summary>
        public override MetaClassTypes ClassType
        {
            get
            {
                return MetaClassTypes.Connector | MetaClassTypes.Storable | MetaClassTypes.RelationData;
            }
            set
            {
            }
        }

        static public Guid UID = Guid.Parse("B7620851-3F96-455F-B7DF-B76C7B721951");
        #endregion

        #region ISystemAccess Members

        /// <summary>
        /// Both runtime-type overrides return RelationData.
        /// </summary>
        public override Type GetRuntimeType()
        {
            return typeof(RelationData);
        }

        public override Type GetSystemRuntimeType()
        {
            return typeof(RelationData);
        }

        #endregion
    }
}
