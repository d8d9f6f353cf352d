/*
 * Declares UNITITEM in Custom.Unit, a business-object metadata class inheriting from the
 * UnitItemMetaClass passed in. UNIT shares this namespace and is distinguished by name and
 * identifier. The constructor sets the identifier and environment, then the strings, keeps the
 * parent for Inheritance, and defines properties from a list with no entries.
 */
using System;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomUnitItemMetaClass : SystemDesignMetaClass
    {
        #region System definitions

        private const string NAME = "UNITITEM";
        private const string NAMESPACE = "Custom.Unit";
        private const string DESCRIPTION = "Custom unit item objects";
        public static Guid UID = Guid.Parse("216CF21C-BD0C-476A-ABEF-5DA5FE84905A");

        #endregion // System definitions

        #region Constructor
        public CustomUnitItemMetaClass(CYVIVEXEnvironment environment, UnitItemMetaClass parent)
            : base()
        {
            // general init
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);
            
            // Inheritance returns this stored reference, so null here gives a null parent.
            _parent = parent;


            // The list is left as created, so no own properties are declared.
            CYVIVEXClassList<MetaProperty> properties = new CYVIVEXClassList<MetaProperty>();
            DefineMetaProperties(properties);
        }
        #endregion // Constructor

        #region Properties
        public override MetaClass Inheritance
        {
            get => _parent;
            set => throw new NotImplementedException();
        }

        public override MetaClassTypes ClassType
        {
            get => MetaClassTypes.BUSINESS_OBJECT;
            // Writes are discarded, so ClassType stays BUSINESS_OBJECT.
            set
            {
                // already set in inheritance  
            }
        }
        #endregion // Properties

        #region Helper methods
        #endregion // Helper methods

        #region Shortcuts
        #endregion // Shortcuts

        #region Internal variables
        UnitItemMetaClass _parent;
        #endregion Internal variables
}
}
