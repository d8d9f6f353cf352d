/*
 * Declares SELECTIVELIST in Custom.List, a business-object metadata class whose Inheritance is the
 * SelectiveListMetaClass passed to the constructor. Unlike its siblings here, it also names a
 * runtime type: both runtime-type overrides return SelectiveList, so objects of this class and of
 * its system counterpart map to the same .NET type. Properties are defined from a list with no
 * entries.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomSelectiveListMetaClass : SystemDesignMetaClass
    {
        #region System definitions

        private const string NAME = "SELECTIVELIST";
        private const string NAMESPACE = "Custom.List";
        private const string DESCRIPTION = "Custom selective list objects";
        public static Guid UID = Guid.Parse("8F3AAD5D-D294-45FA-B3D7-CC3B696837B7");

        #endregion // System definitions

        #region Constructor
        public CustomSelectiveListMetaClass(CYVIVEXEnvironment environment, SelectiveListMetaClass parent)
            : base()
        {
            // general init
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // Inheritance returns this stored reference unchanged, null included.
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
            // Writes have no effect, so ClassType stays BUSINESS_OBJECT.
            set
            {
                // already set in inheritance  
            }
        }
        #endregion // Properties

        #region Helper methods
		/// <summary>
		/// Returns SelectiveList, the same type as GetSystemRuntimeType, so both lookups give one
		/// answer for this class.
		/// </summary>
		public override Type GetRuntimeType()
	        => typeof(SelectiveList);

		/// <summary>
		/// Kept equal to GetRuntimeType; changing only one of them would make the two lookups
		/// disagree for this class.
		/// </summary>
		public override Type GetSystemRuntimeType()
			=> typeof(SelectiveList);
        #endregion // Helper methods

        #region Shortcuts
        #endregion // Shortcuts

        #region Internal variables
        SelectiveListMetaClass _parent;
        #endregion Internal variables
}
}
