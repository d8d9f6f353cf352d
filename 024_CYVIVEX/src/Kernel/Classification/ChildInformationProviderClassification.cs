/*
 * Reads two integer child counts from a content item using the base class's TryGetProperty lookup,
 * keyed by DOCCOUNT and NONDOCCHILDRENCOUNT, the names PropertyNames reports. Both getters share
 * one shape. They reset the out value to 0, look the property up as Property<int?>, and map a null
 * value to 0 while still returning true. A caller therefore can't tell a stored null from a stored
 * 0.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    internal class ChildInformationProviderClassification : BaseClassification, IChildInformationProviderClassification
    {
        public static Guid GUID = new Guid("AABAF5E1-28D8-4CCC-86FC-C3CC1FA633E2");
        public static string DOCCOUNT_PROPERTY_NAME = "DOCCOUNT";
        public static string NONDOCCOUNT_PROPERTY_NAME = "NONDOCCHILDRENCOUNT";

        #region IChildInformationProviderClassification Members

        public override Guid ClassificationUID
        {
            get { return GUID; }
        }

        protected override IEnumerable<string> PropertyNames
        {
            get { return new[] {DOCCOUNT_PROPERTY_NAME, NONDOCCOUNT_PROPERTY_NAME}; }
        }

        public virtual bool TryGetDocumentCount(IContent content, out int count)
        {
            count = 0;
            Property<int?> propCount;
            if (TryGetProperty(content, DOCCOUNT_PROPERTY_NAME, out propCount))
            {
                // A property that is found but holds null still returns true with count 0. Only a
                // failed lookup returns false, also with count 0.
                count = propCount.Value != null ? propCount.Value.Value : 0;
                return true;
            }
            return false;
        }

        public bool TryGetNonDocumentCount(IContent content, out int count)
        {
            count = 0;
            Property<int?> propCount;
            if (TryGetProperty(content, NONDOCCOUNT_PROPERTY_NAME, out propCount))
            {
                count = propCount.Value != null ? propCount.Value.Value : 0;
                return true;
            }
            return false;
        }

        #endregion
    }
}
