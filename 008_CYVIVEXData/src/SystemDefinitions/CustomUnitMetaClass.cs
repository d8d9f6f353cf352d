/*
 * Declares UNIT in Custom.Unit as a business-object metadata class whose Inheritance is the
 * UnitMetaClass given to the constructor. UNITITEM lives in the same namespace. Construction
 * order: identifier and environment, strings, stored parent, then a property definition from a
 * list that nothing is added to.
 */
using System;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomUnitMetaClass : SystemDesignMetaClass
    {
        #region System definitions

        private const string NAME = "UNIT";
        private const string NAMESPACE = "Custom.Unit";
        private const string DESCRIPTION = "Custom unit objects";
        /// <summary>
        /// Public static identifier; its uppercase spelling parses to the same value as lowercase.
        /// </summary>
        public static Guid UID = Guid.Parse("AAA18B55-74D6-4A8A-B638-E7867F69A36F");

        #endregion // System definitions

        #region Constructor
        public CustomUnitMetaClass(CYVIVEXEnvironment environment, UnitMetaClass parent)
            : base()
        {
            // general init
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);
            
            // Kept as is and returned by Inheritance; null stays null.
            _parent = parent;


            // No entries are added, so the class declares no properties.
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
            // Assignments have no effect on the returned type.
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
        UnitMetaClass _parent;
        #endregion Internal variables
}
}
