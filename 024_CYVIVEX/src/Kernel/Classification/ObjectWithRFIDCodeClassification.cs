/*
 * Stores an RFID tag code on content as a string property and gives read and write access to it.
 * Both accessors work on the property object found on the content, so they succeed only when that
 * property already exists, and neither one creates it. The key string is the same one the RFID
 * scan query classification uses.
 */
using System;

using Service=CYVIVEX.Service;
using Content=CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    internal class ObjectWithRFIDCodeClassification : CollectableClassification, IObjectWithRFIDCodeClassification
	{
		#region IObjectWithRFIDCodeClassification implementation
		/// <summary>
		/// Returns true for a present property even when its value is null, so callers should check
		/// rfidCode as well.
		/// </summary>
		public bool TryGetRFIDCode(Abstract.Content.IContent content, out string rfidCode)
		{
            rfidCode = null;
            Abstract.Content.Property<string> rfidProperty;
            if (TryGetProperty<string>(content, ObjectWithRFIDCodeClassification.RFIDCODE_PROPERTY_NAME, out rfidProperty))
            {
                rfidCode = rfidProperty.Value;
                return true;
            }

            return false;
		}

        /// <summary>
        /// The new value is assigned to the property object the lookup returned. False means no
        /// such property was found and nothing was assigned.
        /// </summary>
        public bool TrySetRFIDCode(Abstract.Content.IContent content, string rfidCode)
        {
            Abstract.Content.Property<string> rfidProperty;
            if (TryGetProperty<string>(content, ObjectWithRFIDCodeClassification.RFIDCODE_PROPERTY_NAME, out rfidProperty))
            {
                rfidProperty.Value = rfidCode;
                return true;
            }

            return false;
        }

		#endregion

		#region IClassification implementation

		public override Guid ClassificationUID
		{
            get { return ObjectWithRFIDCodeClassification.GUID; }
		}

        public static Guid GUID = new Guid("224C89CA-4655-4D95-A64A-81B481EA6563");

        public static string RFIDCODE_PROPERTY_NAME = "RFIDTAG";

        protected override System.Collections.Generic.IEnumerable<string> PropertyNames
        {
            get
            {
                return new string[]{RFIDCODE_PROPERTY_NAME};
            }
        }

        #endregion
    }
}
