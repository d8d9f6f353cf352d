/*
 * Extends file-document handling with an offline-availability flag. The flag is read only from
 * content that fulfils this classification, and GetDocumentInfo copies it into the document info
 * built by the base class.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Abstract.Content;

using Lib=CYVIVEX.WinX.Library.Interfaces;

using CYVIVEX.WinX.Library.Classes;

namespace CYVIVEX.Kernel.Classification
{
    public class OfflineAvailableDocumentClassification : FileDocumentClassification, IOfflineAvailableDocumentClassification
    {
        public static Guid GUID = new Guid("F10A6DB6-73FE-4CF5-87CF-1938CB0FA7C3");

        public const string AVAILABILITY_PROPERTY_NAME = "OFFLINE_AVAILABLE";

        public override Guid ClassificationUID
        {
            get { return OfflineAvailableDocumentClassification.GUID; }
        }

        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                return new string[]{AVAILABILITY_PROPERTY_NAME};
            }
        }

        /// <summary>
        /// Returns true only when all three conditions hold: the content fulfils the
        /// classification, the value can be read, and it is not null. In every other case, result
        /// is reset to null.
        /// </summary>
        public bool TryGetOfflineAvailability(IContent content, out bool? result)
        {
            if (this.FullfilledBy(content))
                if (this.TryGetValue<bool?>(content, AVAILABILITY_PROPERTY_NAME, out result))
                    if (result.HasValue)
                        return true;

            result = null;
            return false;
        }

        public override DocumentInfo GetDocumentInfo(IContent content)
        {
            var retVal = base.GetDocumentInfo(content);

            bool? val = new bool?(false);
            // A stored false, a stored null and a missing flag all give IsOfflineAvailable false;
            // only a stored true sets it.
            retVal.IsOfflineAvailable = TryGetOfflineAvailability(content, out val) && val.HasValue && val.Value;

            return retVal;
        }
    }
}
