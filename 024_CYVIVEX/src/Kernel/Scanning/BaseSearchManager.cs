/*
 * Runs a text search over content objects in two stages: a parallel offline scan that scores each
 * object, and an optional online stage that subclasses start and finish later. Search calls
 * SearchOffline, which takes candidates from OfflineRawCollection, gets strings with
 * TryGetCompareValues and scores them through CompareValues and CompareValue, then raises
 * SearchResultReceived with the offline list. When IncludeOnlineResults allows it, OnlineResult is
 * seeded with that list, StartOnlineSearch is called, and the offline event is marked not final.
 * Classification objects from the provider's classification manager are fetched once and cached
 * under locks so parallel workers can use them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.WinX.Library.Interfaces;
using System.Threading.Tasks;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.Kernel.Scanning
{
    public abstract class BaseSearchManager
    {
        /// <summary>
        /// Score that counts as a full match; CompareValues stops checking further values once one
        /// value reaches it.
        /// </summary>
        public const int PROBABILITY_MAX = 100;
        const int MAX_DEGREE_OF_PARALLELISM = 8;

        //cache values
        IObjectWithOpticalCodeClassification mObjectWithOptcialCodeClassification = null;
        IObjectWithOCRTextClassification mOCRTextClassification = null;
        IOpticalCodeScanQueryClassification mOpticalCodeScanQueryClassification = null;

        //cache RFID values
        IObjectWithRFIDCodeClassification mObjectWithRFIDCodeClassification = null;

        ParallelOptions mParallelOptions = new ParallelOptions();

        /// <summary>
        /// object to lock optical scanning classification cache
        /// </summary>
        object opticalScanClassificationLock = new object();

        /// <summary>
        /// object to lock rfid scanning classification cache
        /// </summary>
        object rfidScanClassificationLock = new object();

        /// <summary>
        /// object for locking ocr text classification cache
        /// </summary>
        object ocrTextClassificationLock = new object();

        #region Construction

        /// <summary>
        /// Every caching getter and search step dereferences DataProviderInstance, so the provider
        /// must be usable before any of them run.
        /// </summary>
        public BaseSearchManager(IDataProvider provider)
        {
            DataProviderInstance = provider;

            mParallelOptions.MaxDegreeOfParallelism = MAX_DEGREE_OF_PARALLELISM;
        }

        #endregion

        #region Properties

        protected IDataProvider DataProviderInstance { get; private set; }

        #endregion

        #region Methods
        /// <summary>
        /// Retrieve (and cache) the optical code classification
        /// </summary>
        /// <returns></returns>
        protected virtual IObjectWithOpticalCodeClassification GetObjectWithOpticalCodeClassification()
        {
            // The lock makes the null check and the fetch one step, so parallel workers fetch the
            // classification once; this lock also guards the optical code scan query cache, so
            // those two fetches run one at a time.
            lock (opticalScanClassificationLock)
            {
                // A null from the provider is not kept, so the next call asks the provider again.
                if (mObjectWithOptcialCodeClassification == null)
                {
                    mObjectWithOptcialCodeClassification =
                        DataProviderInstance.GetClassificationManager().GetObjectWithOpticalCodeClassification();
                }
                return mObjectWithOptcialCodeClassification;
            }
        }

        /// <summary>
        /// Retrieve (and cache) the ocr text classification
        /// </summary>
        /// <returns></returns>
        protected virtual IObjectWithOCRTextClassification GetOCRTextClassification()
        {
            // Same lazy fetch as above, under its own lock so OCR lookups never wait on the
            // optical or RFID caches.
            lock (ocrTextClassificationLock)
            {
                if (mOCRTextClassification == null)
                {
                    mOCRTextClassification =
                        DataProviderInstance.GetClassificationManager().GetObjectWithOCRTextClassification();
                }
                return mOCRTextClassification;
            }
        }

        /// <summary>
        /// Retrieve (and cache) the optical code scan query classification
        /// </summary>
        /// <returns></returns>
        protected virtual IOpticalCodeScanQueryClassification GetOpticalCodeScanQueryClassification()
        {
            // Shares opticalScanClassificationLock with the optical code classification cache.
            lock (opticalScanClassificationLock)
            {
                if (mOpticalCodeScanQueryClassification == null)
                {
                    mOpticalCodeScanQueryClassification =
                        DataProviderInstance.GetClassificationManager().GetOpticalCodeScanQueryClassification();
                }
                return mOpticalCodeScanQueryClassification;
            }
        }


        /// <summary>
        /// Retrieve (and cache) the rfid code classification
        /// </summary>
        /// <returns></returns>
        protected virtual IObjectWithRFIDCodeClassification GetObjectWithRFIDCodeClassification()
        {
            // rfidScanClassificationLock guards this cache and the RFID scan query cache;
            // RFIDCodeSearchManager calls this from every parallel worker through
            // TryGetCompareValues, so without the lock several workers could fetch at once.
            lock (rfidScanClassificationLock)
            {
                if (mObjectWithRFIDCodeClassification == null)
                {
                    mObjectWithRFIDCodeClassification =
                        DataProviderInstance.GetClassificationManager().GetObjectWithRFIDCodeClassification();
                }
                return mObjectWithRFIDCodeClassification;
            }
        }


        /// <summary>
        /// Cached next to the RFID code classification and guarded by the same lock.
        /// </summary>
        IRFIDCodeScanQueryClassification mRFIDCodeScanQueryClassification = null;
        /// <summary>
        /// Retrieve (and cache) the rfid code scan query classification
        /// </summary>
        /// <returns></returns>
        protected virtual IRFIDCodeScanQueryClassification GetRFIDCodeScanQueryClassification()
        {
            lock (rfidScanClassificationLock)
            {
                if (mRFIDCodeScanQueryClassification == null)
                {
                    mRFIDCodeScanQueryClassification =
                        DataProviderInstance.GetClassificationManager().GetRFIDCodeScanQueryClassification();
                }
                return mRFIDCodeScanQueryClassification;
            }
        }

        /// <summary>
        /// perform a search
        /// </summary>
        /// <param name="searchText">requested search text</param>
        /// <param name="offlineOnly">only search local indexes</param>
        public void Search(string searchText, bool offlineOnly = false)
        {
            // Stays true unless an online stage is started, telling handlers that no later result
            // for this text follows.
            bool isFinalResult = true;

            //search offline
            var resultList = SearchOffline(searchText);
            // An override may return null; an empty list keeps both the event payload and the
            // online seed non-null.
            if (resultList == null)
                resultList = new List<ISearchResult>();

            //await for online result if enabled
            if (IncludeOnlineResults() && !offlineOnly)
            {
                // The offline list goes out as a partial result; OnlineResult gets its own copy so
                // online hits are appended after the offline ones and the final event carries
                // both.
                isFinalResult = false;
                OnlineResult = new List<ISearchResult>();
                OnlineResult.AddRange(resultList);
                // Its return value is not used here; RFIDCodeSearchManager reports its final list
                // through OnSearchResultReceived when the awaited online load arrives.
                StartOnlineSearch(searchText);
            }

            //return result
            OnSearchResultReceived(this, resultList, isFinalResult, searchText);
        }

        /// <summary>
        /// search result was received
        /// </summary>
        /// <param name="searchResult"></param>
        public event SearchResultReceivedHandler SearchResultReceived;
        /// <summary>
        /// Raises SearchResultReceived only if a handler is attached; subclasses call it again
        /// later with the final list.
        /// </summary>
        protected void OnSearchResultReceived(object sender, IList<ISearchResult> searchResult, bool isFinalResult,
            string searchText)
        {
            if (SearchResultReceived != null)
            {
                SearchResultReceived(sender, searchResult, isFinalResult, searchText);
            }
        }

        /// <summary>
        /// Determines whether the online data search should be included in the result
        /// </summary>
        /// <returns></returns>
        protected virtual bool IncludeOnlineResults()
        {
            return false;
        }

        /// <summary>
        /// result cache for online search
        /// </summary>
        protected List<ISearchResult> OnlineResult { get; set; }
        /// <summary>
        /// The base starts nothing and reports that no asynchronous search is running.
        /// </summary>
        protected virtual bool StartOnlineSearch(string searchText)
        {
            return false;
        }

        /// <summary>
        /// Each worker fills its own list, and the final step merges that list into resultList
        /// under a lock, so the shared list is touched once per worker rather than once per item.
        /// Objects with no compare values or no positive match are dropped.
        /// </summary>
        protected virtual List<ISearchResult> SearchOffline(string text)
        {
            List<ISearchResult> resultList = new List<ISearchResult>();
            var collection = OfflineRawCollection();
            if (collection != null)
            {
                Parallel.ForEach(collection,
                    () => new List<ISearchResult>(),
                    (content, loop, localResultList) =>
                    {
                        string[] values;
                        if (TryGetCompareValues(content, out values))
                        {
                            int probability;
                            if (CompareValues(text, values, out probability))
                            {
                                localResultList.Add(new SearchResult(content, probability));
                            }
                        }
                        return localResultList;
                    },
                    (localResultList) =>
                    {
                        //aggregate local results in a thread-safe way
                        lock (resultList)
                        {
                            resultList.AddRange(localResultList);
                        }
                    });
            }

            // Best match first; because workers merge in varying order, equal probabilities come
            // out in no fixed order. With no collection the result is an empty list.
            return resultList.OrderByDescending(x => x.Probability).ToList();
        }

        /// <summary>
        /// The base supplies no candidates, so SearchOffline returns an empty list unless a
        /// subclass overrides this.
        /// </summary>
        protected virtual IList<IWinXContent> OfflineRawCollection()
        {
            return null;
        }

        /// <summary>
        /// compare string value with search text and returns probability
        /// </summary>
        /// <param name="text"></param>
        /// <param name="compareValues"></param>
        /// <param name="probability"></param>
        /// <returns></returns>
        protected virtual bool CompareValues(string searchText, string[] compareValues, out int probability)
        {
            // Empty or null search text, or null values, give false with probability 0.
            probability = 0;

            if (!String.IsNullOrEmpty(searchText) && compareValues != null)
            {
                int currProb = 0;
                foreach (var value in compareValues)
                {
                    // Both sides are lowercased before each call, so even an exact-match override
                    // compares without regard to case; a call that returns true with probability 0
                    // does not count as a match.
                    if (CompareValue(searchText.ToLower(), value.ToLower(), out probability))
                    {
                        if (probability > currProb)
                            currProb = probability;

                        // A full match ends the loop early and returns that value's probability.
                        if (probability >= PROBABILITY_MAX)
                            return true;
                    }
                }

                // Otherwise the best score wins: values scoring 60 and 90 return true with 90. If
                // nothing scored, false is returned and probability keeps whatever the last
                // CompareValue call set.
                if (currProb > 0)
                {
                    probability = currProb;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// compare value
        /// </summary>
        /// <param name="text"></param>
        /// <param name="compareValue"></param>
        /// <param name="probablity"></param>
        /// <returns></returns>
        protected virtual bool CompareValue(String text, string compareValue, out int probablity)
        {
            // The base never matches; subclasses supply the scoring.
            probablity = 0;
            return false;
        }

        /// <summary>
        /// get index values available for comparing
        /// </summary>
        /// <param name="content"></param>
        /// <param name="values"></param>
        /// <returns></returns>
        protected abstract bool TryGetCompareValues(IWinXContent content, out string[] values);

        #endregion
    }
}
