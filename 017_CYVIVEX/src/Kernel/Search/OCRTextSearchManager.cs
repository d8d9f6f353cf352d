/*
 * Adapts the LCS-based search to OCR text, with candidate strings and matching instance ids both
 * taken from the provider's OCR-text classification, and online results left out.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel.Classification;

using IDataProvider = CYVIVEX.Library.Interfaces.IDataProvider;

namespace CYVIVEX.Kernel.Search
{
	public class OCRTextSearchManager : LCSSearchManager
	{
	    public OCRTextSearchManager(IDataProvider provider, int probabilityThreshold = DEFAULT_PROBABIILITY_THRESHOLD) : base(provider, probabilityThreshold) { }

        protected override bool IncludeOnlineResults() { return false; }

        protected override IEnumerable<string> GetTextCandidates(SearchParameter parameter)
	    {
	        // Yields null instead of an empty sequence when there is no data provider.
	        return ObjectWithOCRTextClassification?.GetAllOCRTexts();
	    }

	    protected override ISet<Guid> GetInstancesWithLCSText(string ocrText)
	    {
            return ObjectWithOCRTextClassification?.GetInstancesWithOCRText(ocrText);
        }

        private IObjectWithOCRTextClassification ObjectWithOCRTextClassification
        {
            get
            {
                // Fetched through the provider on every access instead of being cached.
                return DataProvider?.GetClassificationManager().GetObjectWithOCRTextClassification();
            }
        }
	}
}
