/*
 * Extends file document handling with an OFFLINE_AVAILABLE flag. TryGetOfflineAvailability reads
 * the flag, and GetDocumentInfo copies it into the DocumentInfo produced by the base class.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Library.Classes;
using CYVIVEX.Library;

namespace CYVIVEX.Kernel.Classification
{
    public class OfflineAvailableDocumentClassification : FileDocumentClassification, IOfflineAvailableDocumentClassification
    {
        public const string AVAILABILITY_PROPERTY_NAME = "OFFLINE_AVAILABLE";
        public static Guid GUID = new Guid("F10A6DB6-73FE-4CF5-87CF-1938CB0FA7C3");

        public OfflineAvailableDocumentClassification(string sessionId) : base(sessionId)
        {
        }

        public override Guid ClassificationUID
        {
            get
            {
                return GUID;
            }
        }

        protected override IEnumerable<string> PropertiesToPreload
        {
            get
            {
                return new string[] { AVAILABILITY_PROPERTY_NAME };
            }
        }

        /// <summary>
        /// Succeeds only when this classification applies to the content and a non-null flag is
        /// stored; otherwise result is reset to null and false is returned.
        /// </summary>
        public bool TryGetOfflineAvailability(IWinXContent content, out bool? result)
        {
            if(FullfilledBy(content) && base.TryGetValue(content, AVAILABILITY_PROPERTY_NAME, out result) && result.HasValue)
            {
                return true;
            }
            result = default(Nullable<bool>);
            return false;
        }

        public override DocumentInfo GetDocumentInfo(IWinXContent content)
        {
            var documentInfo = base.GetDocumentInfo(content);

            var availability = new bool?(false);
            // Only a stored true gives true: a missing flag, null or false all end as
            // IsOfflineAvailable false. The initial false in availability is always overwritten
            // through the out parameter.
            documentInfo.IsOfflineAvailable = (TryGetOfflineAvailability(content, out availability) && availability.HasValue && availability.Value);

            return documentInfo;
        }
    }
}
