/*
 * Feeds the LCSSearchManager base with OCR text only. The offline candidates are the content the
 * data provider returns for the OCR text classification, and each candidate is compared by its OCR
 * text. Online search is turned off, so results come from offline data alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.WinX.Library.Classes;

namespace CYVIVEX.Kernel.Scanning
{
    public class OCRTextSearchManager : LCSSearchManager
    {

        public OCRTextSearchManager(IDataProvider provider, int probabilityThreshold = DEFAULT_PROBABIILITY_THRESHOLD)
            : base(provider, probabilityThreshold)
        {
        }

        protected override IList<IWinXContent> OfflineRawCollection() 
        {
            if (this.GetOCRTextClassification() != null)
            {
                var result = this.DataProviderInstance.GetContentObjects(this.GetOCRTextClassification());
                // Only a DataProviderContentResult carries a result list; any other result type,
                // like a missing classification, yields null.
                if ((result != null) && (result is DataProviderContentResult))
                {
                    return ((DataProviderContentResult)result).ResultList;
                }
            }

            return null;
        }

        protected override bool TryGetCompareValues(WinX.Library.Interfaces.IWinXContent content, out string[] values)
        {
            var list = new List<String>();

            if ((content != null) && (this.GetOCRTextClassification() != null))
            {
                var text = "";
                // Null OCR text is dropped, so content without text gives an empty array and the
                // method returns false.
                if ((this.GetOCRTextClassification().TryGetOCRText(content, out text) == true) && (text != null))
                {
                    list.Add(text);
                }
            }


            values = list.ToArray();

            return (values.Length > 0);
        }

        protected override bool IncludeOnlineResults()
        {
            return false;
        }

        protected override bool StartOnlineSearch(string searchText)
        {
            return false;
        }

    }
}
