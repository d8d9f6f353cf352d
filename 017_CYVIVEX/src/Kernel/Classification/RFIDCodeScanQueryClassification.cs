/*
 * Reads and writes the RFID tag property on query content, under the same "RFIDTAG" name the
 * object classification uses. Its preload list puts that name ahead of the base query
 * classification's names. The class has no access modifier, so it is internal to its assembly.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.Kernel.Classification
{
    class RFIDCodeScanQueryClassification : QueryClassification, IRFIDCodeScanQueryClassification
    {
        public static Guid GUID = new Guid("69cea2cd-82ce-4003-a4c7-bd4b5eacbe7b");
        public static string RFID_PROPERTY_NAME = "RFIDTAG";

        public RFIDCodeScanQueryClassification(string sessionId)
            : base(sessionId)
        {
        }

        #region IRFIDCodeScanQueryClassification Members

        public bool TryGetRFIDCode(IContent content, out string rfidCode)
        {
            // On failure the out value is null, which also matches a property that exists but
            // holds null, so callers must check the return value.
            rfidCode = null;
            IProperty<string> rfidProperty;
            if (TryGetProperty<string>(content, RFID_PROPERTY_NAME, out rfidProperty))
            {
                rfidCode = rfidProperty.Value;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Writes only when the property already exists and returns nothing, so a missing property
        /// is silently ignored; call TryGetRFIDCode first to confirm the property exists.
        /// </summary>
        public void SetRFIDCode(IContent content, string rfidCode)
        {
            IProperty<string> rfidProperty;
            if (TryGetProperty<string>(content, RFID_PROPERTY_NAME, out rfidProperty))
            {
                rfidProperty.Value = rfidCode;
            }

        }

        #endregion

        public override Guid ClassificationUID
        {
            get { return GUID; }
        }

        protected override IEnumerable<string> PropertiesToPreload
        {
            get
            {
                List<string> relevantProperties = new List<string>();
                relevantProperties.Add(RFID_PROPERTY_NAME);
                relevantProperties.AddRange(base.PropertiesToPreload);
                return relevantProperties;
            }
        }
    }
}
