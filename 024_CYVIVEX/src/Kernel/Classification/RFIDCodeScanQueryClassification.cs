/*
 * A query classification whose content carries an RFID tag code to search for. The code is read
 * from and written into the query's RFIDTAG property, and the property list puts that key ahead of
 * every name the base query declares. Both accessors act only on a property object that already
 * exists.
 */
using System;

using Service=CYVIVEX.Service;
using Content=CYVIVEX.Abstract.Content;
using CYVIVEX.WinX.Library.Enum;

namespace CYVIVEX.Kernel.Classification
{
    internal class RFIDCodeScanQueryClassification : QueryClassification, IRFIDCodeScanQueryClassification
	{
        public static Guid GUID = new Guid("69cea2cd-82ce-4003-a4c7-bd4b5eacbe7b");

        public static string RFID_PROPERTY_NAME = "RFIDTAG";

		#region IRFIDCodeScanQueryClassification implementation

		/// <summary>
		/// True whenever the property exists, even if its value is null, so a true result can still
		/// hand back a null code.
		/// </summary>
		public bool TryGetRFIDCode(Abstract.Content.IContent content, out string rfidCode)
		{
            rfidCode = null;
            Abstract.Content.Property<string> rfIDProperty;
            if (TryGetProperty<string>(content, RFIDCodeScanQueryClassification.RFID_PROPERTY_NAME, out rfIDProperty))
            {
                rfidCode = rfIDProperty.Value;
                return true;
            }

            return false;
		}

        /// <summary>
        /// When the property is absent, the call returns with no effect and no signal, unlike the
        /// RFID object classification's TrySetRFIDCode.
        /// </summary>
        public void SetRFIDCode(Abstract.Content.IContent content, string rfidCode)
        {
            Abstract.Content.Property<string> rfIDProperty;
            if (TryGetProperty<string>(content, RFIDCodeScanQueryClassification.RFID_PROPERTY_NAME, out rfIDProperty))
            {
                rfIDProperty.Value = rfidCode;
            }
        }

		#endregion

		#region Classification

		public override Guid ClassificationUID
		{
            get { return RFIDCodeScanQueryClassification.GUID; }
		}

		protected override System.Collections.Generic.IEnumerable<string> PropertyNames
		{
			get
			{
                System.Collections.Generic.List<string> tags = new System.Collections.Generic.List<string>();
                tags.Add(RFIDCodeScanQueryClassification.RFID_PROPERTY_NAME);
                tags.AddRange(base.PropertyNames);

                return tags;
			}
		}

		#endregion
	}
}
