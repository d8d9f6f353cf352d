/*
 * Declares RULEITEM in Custom.Rule, a business-object metadata class that inherits from the
 * RuleItemMetaClass handed to the constructor. RULE is declared in the same namespace, so the two
 * are told apart by their names and identifiers. The constructor stores the parent after setting
 * identifier, environment and strings, and defines properties from an empty-handed list.
 */
using System;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomRuleItemMetaClass : SystemDesignMetaClass
    {
        #region System definitions

        private const string NAME = "RULEITEM";
        private const string NAMESPACE = "Custom.Rule";
        private const string DESCRIPTION = "Custom rule item objects";
        public static Guid UID = Guid.Parse("7D7C0D50-054D-47C8-934D-9005BEE7B0CC");

        #endregion // System definitions

        #region Constructor
        public CustomRuleItemMetaClass(CYVIVEXEnvironment environment, RuleItemMetaClass parent)
            : base()
        {
            // general init
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // Returned as is by Inheritance, so a null here yields a null parent.
            _parent = parent;


            // Nothing is placed in this list, so the class adds no properties.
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
            // The assigned value is ignored, keeping BUSINESS_OBJECT.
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
        RuleItemMetaClass _parent;
        #endregion Internal variables
}
}
