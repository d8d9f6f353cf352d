/*
 * Declares the metadata class RFIDSCANQUERY in the Custom.Query namespace as a business-object
 * class that inherits from the RFIDTagScanQueryMetaClass instance passed to its constructor. The
 * constructor sets the identifier and environment first, then the name strings, then keeps the
 * parent, and last defines properties from a list that nothing is added to.
 */
using System;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomRFIDTagScanQueryMetaClass : SystemDesignMetaClass
    {
        #region System definitions

        private const string NAME = "RFIDSCANQUERY";
        private const string NAMESPACE = "Custom.Query";
        private const string DESCRIPTION = "RFID scan queries";
        /// <summary>
        /// Public and static, so other code can name this class by its identifier without an
        /// instance; the constructor passes it to InitUidAndEnvironment.
        /// </summary>
        public static Guid UID = Guid.Parse("f3290ded-21a5-4459-af48-28ef808827aa");

        #endregion // System definitions

        #region Constructor
        public CustomRFIDTagScanQueryMetaClass(CYVIVEXEnvironment environment, RFIDTagScanQueryMetaClass parent)
            : base()
        {
            // general init
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // Inheritance returns exactly this reference, so a null parent here makes Inheritance
            // null.
            _parent = parent;


            // Nothing is added to this list before it is passed on, so the class declares no
            // properties of its own here.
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
            // Whatever is assigned is dropped, so reads keep returning BUSINESS_OBJECT.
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
        RFIDTagScanQueryMetaClass _parent;
        #endregion Internal variables
}
}
