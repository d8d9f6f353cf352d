/*
 * Declares SELECTIVEITEM in Custom.List, a business-object metadata class that inherits from the
 * SelectiveItemMetaClass passed to the constructor. SELECTIVELIST shares this namespace. The
 * constructor sets the identifier and environment, then the strings, keeps the parent for
 * Inheritance, and defines properties from a list that receives no entries, so the class adds no
 * properties of its own.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomSelectiveItemMetaClass : SystemDesignMetaClass
    {
        #region System definitions

        private const string NAME = "SELECTIVEITEM";
        private const string NAMESPACE = "Custom.List";
        private const string DESCRIPTION = "Custom selective item objects";
        /// <summary>
        /// Public static identifier; the uppercase text parses to the same value as a lowercase
        /// spelling.
        /// </summary>
        public static Guid UID = Guid.Parse("71E166BF-3116-4335-8FCD-D2F5A077FFFD");

        #endregion // System definitions

        #region Constructor
        public CustomSelectiveItemMetaClass(CYVIVEXEnvironment environment, SelectiveItemMetaClass parent)
            : base()
        {
            // general init
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // Inheritance returns exactly this reference, so a null argument gives a null parent.
            _parent = parent;


            // Nothing is added, so no class-specific properties are declared.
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
            // Assigned values are discarded.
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
        SelectiveItemMetaClass _parent;
        #endregion Internal variables
}
}
