/*
 * Declares the business-object metadata class CUSTOMRELATIONDATA in Custom.Relation.Template. It
 * keeps no parent field: Inheritance asks the environment for the RELATIONDATA system class each
 * time it is read. The text-document and URL-document relation data classes in this document take
 * an instance of this class as their parent.
 */
using System;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomRelationDataMetaClass : SystemDesignMetaClass
    {
        #region System definitions

        private const string NAME = "CUSTOMRELATIONDATA";
        private const string NAMESPACE = "Custom.Relation.Template";
        private const string DESCRIPTION = "Custom relation data";
        public static Guid UID = Guid.Parse("ed0aa2a9-58d6-4ffe-a404-e5502eaeb7b3");

        #endregion // System definitions

        #region Constructor
        public CustomRelationDataMetaClass(CYVIVEXEnvironment environment)
            : base()
        {
            // general init
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);
            // The list gets no entries before the call, so no own properties are declared.
            CYVIVEXClassList<MetaProperty> properties = new CYVIVEXClassList<MetaProperty>();
            DefineMetaProperties(properties);
        }
        #endregion // Constructor

        #region Properties
        public override MetaClass Inheritance
        {
            // This is evaluated on every read and nothing is cached, so the result is whatever
            // GetSystemMetaClass returns for RELATIONDATA at that moment.
            get => Environment.GetSystemMetaClass(SystemObjects.RELATIONDATA);
            set => throw new NotImplementedException();
        }

        public override MetaClassTypes ClassType
        {
            get => MetaClassTypes.BUSINESS_OBJECT;
            // An assigned value is ignored, so the getter's constant stays in effect.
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

    }
}
