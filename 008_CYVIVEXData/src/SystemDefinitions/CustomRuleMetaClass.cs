/*
 * Declares RULE in Custom.Rule as a business-object metadata class whose Inheritance is the
 * RuleMetaClass given to the constructor. RULEITEM shares this namespace, so the two are
 * distinguished by name and identifier. Identifier and environment come first, then the strings,
 * the stored parent, and a property definition with nothing added.
 */
using System;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomRuleMetaClass : SystemDesignMetaClass
    {
        #region System definitions

        private const string NAME = "RULE";
        private const string NAMESPACE = "Custom.Rule";
        private const string DESCRIPTION = "Custom rule objects";
        public static Guid UID = Guid.Parse("AF9C8C4E-8165-4789-AB48-C360B21DE2BF");

        #endregion // System definitions

        #region Constructor
        public CustomRuleMetaClass(CYVIVEXEnvironment environment, RuleMetaClass parent)
            : base()
        {
            // general init
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // Inheritance hands back this reference unchanged; passing null makes it null.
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
            // Writes are dropped, so ClassType stays BUSINESS_OBJECT.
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
        RuleMetaClass _parent;
        #endregion Internal variables
}
}
