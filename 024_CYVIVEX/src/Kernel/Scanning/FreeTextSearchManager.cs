using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.Kernel.Scanning
{
    		public class FreeTextSearchManager : LCSSearchManager, ISearchManager
		{
			public const int DEFAULT_FREETEXT_PROBABIILITY_THRESHOLD = 60;

			public FreeTextSearchManager (IDataProvider provider, int probabilityThreshold = DEFAULT_FREETEXT_PROBABIILITY_THRESHOLD)
				: base (provider, probabilityThreshold)
			{
			}

			protected override List<ISearchResult> SearchOffline (string text)
			{
				// A null text returns null instead of searching.
				if (text != null)
					return base.SearchOffline (text);
				else
					return null;
			}

			/// <summary>
			/// Tries to get the compare values.
			/// </summary>
			/// <returns><c>true</c>, if get compare values was trieded, <c>false</c> otherwise.</returns>
			/// <param name="content">Content.</param>
			/// <param name="values">Values.</param>
			protected override bool TryGetCompareValues (IWinXContent content, out string[] values)
			{
				values = null;
				if (IsSearchableContent (content)) {
					List<string> resultList = new List<string> ();
					// For non-null content the marker lookup always assigns an array, possibly
					// empty. Only that array's length decides success, so display strings alone
					// return nothing.
					if (TryGetGetMarkerValues (content, out values))
						resultList.AddRange (values);
					if (content.DisplayStrings != null) {
						// Union drops display strings that repeat a marker value or each other.
						// Null and empty display strings are skipped.
						resultList = resultList.Union (content.DisplayStrings.Where (x => !string.IsNullOrEmpty (x))).ToList ();
					}

					//
					//	we only want to get back values
					//	if at least ONE value is found
					//
					if (values.Length > 0) {
						values = resultList.ToArray ();
						return true;
					}
				}
				return false;
			}

			/// <summary>
			/// Content qualifies if either classification is fulfilled. Null classifications are
			/// skipped.
			/// </summary>
			private bool IsSearchableContent (IWinXContent content)
			{
				foreach (ICollectableClassification cls in GetSearchRelevantClassifications ()) {
					if (cls != null && cls.FullfilledBy (content)) {
						return true;
					}
				}
				return false;
			}

			/// <summary>
			/// Gets the search relevant classifications.
			/// </summary>
			/// <returns>The search relevant classifications.</returns>
			private ICollectableClassification[] GetSearchRelevantClassifications ()
			{
				return new ICollectableClassification[]{ 
				GetObjectWithOpticalCodeClassification (),
				GetObjectWithRFIDCodeClassification ()
			};
			}


			protected override IList<IWinXContent> OfflineRawCollection ()
			{
				List<IWinXContent> commonResultList = new List<IWinXContent> ();
				object commonResultListLocker = new object ();
				ICollectableClassification[] cList = GetSearchRelevantClassifications ();

				// Each worker adds the store's result for every classification it takes to its own
				// list; a null classification or a missing result list adds nothing.
				Parallel.ForEach (cList, () => new List<IWinXContent> (), (cls, loop, innerLoopResultList) => {
					if (cls != null) {
						DataProviderContentResult rList = DataProviderInstance.GetContentObjects (cls) as DataProviderContentResult;
						if (rList != null && rList.ResultList != null) {
							innerLoopResultList.AddRange (rList.ResultList);
						}
					}
					return innerLoopResultList;
				}, (innerLoopResultList) => {
					// The final step runs concurrently for each worker, so the merge is locked.
					// Union drops objects found under both classifications, and the result order
					// is not fixed.
					lock (commonResultListLocker) {
						if (innerLoopResultList != null) {
							commonResultList = commonResultList.Union (innerLoopResultList).ToList ();
						}
					}
				});
				return commonResultList;
			}

		 
			/// <summary>
			/// Tries the get get marker values.
			/// </summary>
			/// <returns><c>true</c>, if get get marker values was trieded, <c>false</c> otherwise.</returns>
			/// <param name="content">Content.</param>
			/// <param name="values">Values.</param>
			private bool TryGetGetMarkerValues (IWinXContent content, out string[] values)
			{
				values = null;
				if (content != null) {
					List<string> resultList = new List<string> ();

					var ocCls = GetObjectWithOpticalCodeClassification ();
					var rfidCls = GetObjectWithRFIDCodeClassification ();

					if (ocCls != null && ocCls.FullfilledBy (content)) {
					
						string qrCode;
						// Equal QR code and barcode values are kept once.
						if (ocCls.TryGetQRCode (content, out qrCode) && !string.IsNullOrEmpty (qrCode) && !resultList.Contains (qrCode)) {
							resultList.Add (qrCode);
						}
						string barcode;
						if (ocCls.TryGetBarcode (content, out barcode) && !string.IsNullOrEmpty (barcode) && !resultList.Contains (barcode)) {
							resultList.Add (barcode);
						}
					}
					if (rfidCls != null && rfidCls.FullfilledBy (content)) {
						string rfid;
						if (rfidCls.TryGetRFIDCode (content, out rfid) && !string.IsNullOrEmpty (rfid) && !resultList.Contains (rfid)) {
							resultList.Add (rfid);
						}
					}
					values = resultList.ToArray ();
				}
				// True only when at least one non-empty code was found.
				return (values != null && values.Length > 0);
			}


		}

}
