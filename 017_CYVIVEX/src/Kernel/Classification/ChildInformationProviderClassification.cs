/*
 * Reads two integer child counts from content properties: one for document children and one for
 * other children. Both getters follow the same pattern. Each looks up a nullable int property by
 * its fixed name and reports whether that lookup succeeded.
 */
using System;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
	internal class ChildInformationProviderClassification : BaseClassification, IChildInformationProviderClassification
	{
		public static Guid GUID = new Guid("AABAF5E1-28D8-4CCC-86FC-C3CC1FA633E2");
		public static string DOCCOUNT_PROPERTY_NAME = "DOCCOUNT";
		public static string NONDOCCOUNT_PROPERTY_NAME = "NONDOCCHILDRENCOUNT";
		public override Guid ClassificationUID { get { return GUID;} }

		public ChildInformationProviderClassification(string sessionId)
			: base(sessionId)
		{
		}

		public virtual bool TryGetDocumentCount(IContent content, out int count)
		{
			count = 0;

			IProperty<int?> documentCountProperty;
			if (TryGetProperty<int?>(content, DOCCOUNT_PROPERTY_NAME, out documentCountProperty))
			{
				// A property that exists but holds null still returns true with count 0, so
				// callers cannot tell an unset value from a stored zero.
				count = documentCountProperty.Value.HasValue ? documentCountProperty.Value.Value : 0;

				return true;
			}
			return false;
		}

		public bool TryGetNonDocumentCount(IContent content, out int count)
		{
			count = 0;

			IProperty<int?> nonDocumentCountProperty;
			if (TryGetProperty<int?>(content, NONDOCCOUNT_PROPERTY_NAME, out nonDocumentCountProperty))
			{
				// Same rule as the document count: a found property with no value gives count 0
				// and true, while a failed lookup gives 0 and false.
				count = nonDocumentCountProperty.Value.HasValue ? nonDocumentCountProperty.Value.Value : 0;

				return true;
			}
			return false;
		}
	}
}
