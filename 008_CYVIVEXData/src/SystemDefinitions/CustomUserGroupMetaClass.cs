/*
 * Declares USERGROUP in Custom.Main.User, a business-object metadata class inheriting from the
 * UserGroupMetaClass passed to the constructor. The constructor registers the identifier and
 * environment, sets the name, namespace and description, stores the parent returned by
 * Inheritance, and defines properties from a list that receives no entries.
 */
using System;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomUserGroupMetaClass : SystemDesignMetaClass
    {
        #region System definitions

        private const string NAME = "USERGROUP";
        private const string NAMESPACE = "Custom.Main.User";
        private const string DESCRIPTION = "Custom user group objects";
        /// <summary>
        /// Public static; Guid.Parse ignores case, so this matches the lowercase spelling of the
        /// same value.
        /// </summary>
        public static Guid UID = Guid.Parse("FDC7FA30-C4CB-4BB2-B28F-A5D1D8B909C3");

        #endregion // System definitions

        #region Constructor
        public CustomUserGroupMetaClass(CYVIVEXEnvironment environment, UserGroupMetaClass parent)
            : base()
        {
            // general init
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // Inheritance returns this reference directly, so a null argument gives a null parent.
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
            // Values written here are dropped.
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
        UserGroupMetaClass _parent;
        #endregion Internal variables
}
}
