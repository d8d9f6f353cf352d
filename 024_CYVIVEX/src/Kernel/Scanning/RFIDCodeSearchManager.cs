/*
 * Finds content objects whose RFID code equals the scanned text, first among local objects of the
 * RFID classification and then, in some sync modes, through an online lookup driven by a scan
 * query object. The query object is found among the provider's infrastructure objects, given the
 * search text as its RFID code and expanded with GetNextContentLevel. When that load runs in the
 * background, the ContentChanged handler waits for the event whose Sender matches and raises the
 * final result. The query object itself is kept out of both the offline and the online results.
 */
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.WinX.Library.Classes;
using System;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.WinX.Library.Enum;

namespace CYVIVEX.Kernel.Scanning
{
    /// <summary>
    /// Search-Manager for rfid scan results
    /// </summary>
    public class RFIDCodeSearchManager : BaseSearchManager, ISearchManager
    {
        /// <summary>
        /// lock object to ensure only one online task is processing at the same time
        /// the data provider singelton mechanism shoul only process one find content
        /// request at the same time.
        /// </summary>
        object onlineSearchLock = new object();
        /// <summary>
        /// Text of the latest online search, sent along with the final event.
        /// </summary>
        string mSearchText = "";
        /// <summary>
        /// Sender of the background load whose ContentChanged finishes the search; null when
        /// nothing is awaited.
        /// </summary>
        Guid? awaitedTaskUID = null;

        /// <summary>
        /// Cached scan query object, checked again against fresh infrastructure objects on every
        /// use.
        /// </summary>
        IWinXContent mRFIDCodeScanQuery = null;

        public RFIDCodeSearchManager(IDataProvider provider)
            : base(provider)
        {
        }

        /// <summary>
        /// get all offline content-objects that should be searched for the probability
        /// </summary>
        /// <returns>content-objects</returns>
        protected override IList<IWinXContent> OfflineRawCollection()
        {
            // Without an RFID classification there is nothing to search, and null is returned,
            // which Search turns into an empty list.
            if (GetObjectWithRFIDCodeClassification() != null)
            {
                var result = DataProviderInstance.GetContentObjects(
                    GetObjectWithRFIDCodeClassification()) as DataProviderContentResult;
                if (result != null)
                {
                    //filter by rfid code scan query if available!
                    var rfidCodeScanQuery = GetRFIDCodeScanQuery();
                    // The query object can appear among these objects; it is removed by UID so it
                    // cannot match its own code.
                    if (rfidCodeScanQuery != null &&
                        result.ResultList.FirstOrDefault(x => x.UID == rfidCodeScanQuery.UID) != null)
                    {
                        // ResultList is replaced on the returned result object itself, and that
                        // filtered list is what gets searched.
                        result.ResultList =
                            result.ResultList.Where(x => x.UID != rfidCodeScanQuery.UID).ToList();
                        if (Debugger.IsAttached)
                        {
                            Debug.WriteLine("Query filtered from online results.");
                        }
                    }
                    return result.ResultList;
                }
            }

            return null;
        }

        protected override bool CompareValue(string text, string compareValue, out int probability)
        {
            probability = 0;
            if (!String.IsNullOrEmpty(text) && !string.IsNullOrEmpty(compareValue))
            {
                // Only an exact match counts, scoring PROBABILITY_MAX; because CompareValues
                // lowercases both sides first, differences in case are ignored.
                if (text.Equals(compareValue))
                {
                    probability = PROBABILITY_MAX;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Yields at most one value per object: its RFID code.
        /// </summary>
        protected override bool TryGetCompareValues(IWinXContent content, out string[] values)
        {
            var valueList = new List<string>();
            if (GetObjectWithRFIDCodeClassification() != null)
            {
                string valueString = "";
                if (GetObjectWithRFIDCodeClassification().TryGetRFIDCode(content, out valueString))
                {
                    if (!string.IsNullOrEmpty(valueString))
                    {
                        valueList.Add(valueString);
                    }
                }
            }

            values = valueList.ToArray();
            // False when no code was found or the code is empty, so SearchOffline skips the
            // object.
            return valueList.Count > 0;
        }

        /// <summary>
        /// determines whether an online search for rfid codes should be included
        /// </summary>
        /// <returns></returns>
        protected override bool IncludeOnlineResults()
        {
            if (DataProviderInstance != null)
            {
                // Off, Manual and Background include online results; the BackgroundOnClient and
                // BackgroundOnServer modes, any other mode, or a missing provider do not.
                switch (DataProviderInstance.SyncMode)
                {
                    case SyncMode.Off:
                    case SyncMode.Manual:
                    case SyncMode.Background:
                        return true;

                    case SyncMode.BackgroundOnClient:
                    case SyncMode.BackgroundOnServer:
                        return false;
                }
            }
            return false;
        }

        /// <summary>
        /// retrieve the rfid code scan query
        /// </summary>
        /// <returns></returns>
        IWinXContent GetRFIDCodeScanQuery()
        {
            // Infrastructure objects are fetched on each call, so a removed or changed query
            // object is noticed.
            var queryResult = DataProviderInstance.GetInfrastructureObjects() as DataProviderContentResult;
            if (queryResult != null && queryResult.ResultList != null)
            {
                //verify query object
                if (mRFIDCodeScanQuery != null)
                {
                    var query = queryResult.ResultList.FirstOrDefault(x => x.UID == mRFIDCodeScanQuery.UID);
                    // The cached object is returned only while it still exists and still satisfies
                    // the query classification; otherwise the cache is cleared and a new search
                    // follows.
                    if (query != null && GetRFIDCodeScanQueryClassification().FullfilledBy(query))
                    {
                        return query;
                    }

                    mRFIDCodeScanQuery = null;
                }

                //find query object
                if (GetRFIDCodeScanQueryClassification() != null)
                {
                    // The first matching object wins; if none matches, null is cached and the next
                    // call searches again.
                    mRFIDCodeScanQuery = queryResult.ResultList.FirstOrDefault(
                        x => GetRFIDCodeScanQueryClassification().FullfilledBy(x));

                    return mRFIDCodeScanQuery;
                }
            }

            return null;
        }

        protected override bool StartOnlineSearch(string searchText)
        {
            // Clearing the awaited UID first means a completion event from an earlier search no
            // longer matches.
            mSearchText = searchText;
            awaitedTaskUID = null;
            bool isAsync = false;
            lock (onlineSearchLock)
            {
                //retrieve query
                var query = GetRFIDCodeScanQuery();
                // The search text is written into the query as its RFID code before the next
                // content level is requested for it.
                if (query != null && GetRFIDCodeScanQueryClassification() != null)
                {
                    //set rfid code
                    GetRFIDCodeScanQueryClassification().SetRFIDCode(query, searchText);

                    //init callback
                    DataProviderInstance.ContentChanged += DataProviderInstance_ContentChanged;

                    //start online scanning
                    var result =
                        DataProviderInstance.GetNextContentLevel(query.UID) as DataProviderContentResult;
                    // LoadData marks a background load: its Sender is awaited and the handler
                    // stays subscribed. Because the handler takes onlineSearchLock, another thread
                    // cannot test awaitedTaskUID before it is set here.
                    if (result != null && result.LoadData)
                    {
                        awaitedTaskUID = result.Sender;
                        isAsync = true;
                    }
                    else
                    {
                        //unregister if no background operation has been triggered
                        DataProviderInstance.ContentChanged -= DataProviderInstance_ContentChanged;
                    }
                }
            }

            // True only when a background load was started.
            return isAsync;
        }

        private void DataProviderInstance_ContentChanged(object sender, IDataProviderResult e)
        {
            if (e != null && e is DataProviderContentResult)
            {
                bool isExpected = false;
                lock (onlineSearchLock)
                {
                    // Clearing the UID under the lock lets only one event for this load through,
                    // so repeated events are ignored.
                    isExpected = (e as DataProviderContentResult).Sender == awaitedTaskUID;
                    if (isExpected)
                        awaitedTaskUID = null;
                }

                if (isExpected)
                {
                    // Unsubscribes after the awaited event so later provider changes don't produce
                    // another result.
                    DataProviderInstance.ContentChanged -= DataProviderInstance_ContentChanged;
                    if (OnlineResult != null)
                    {
                        var query = GetRFIDCodeScanQuery();
                        foreach (var content in (e as DataProviderContentResult).ResultList)
                        {
                            //rough compare
                            var ix = new SearchResult(content, PROBABILITY_MAX);
                            // Each online object is taken as a full match without comparing codes;
                            // entries the list already contains by SearchResult equality, such as
                            // offline hits, are skipped, and so is the query object.
                            if (!OnlineResult.Contains(ix))
                            {
                                if (query == null || content.UID != query.UID)
                                {
                                    OnlineResult.Add(ix);
                                }
                                else if (Debugger.IsAttached)
                                {
                                    Debug.WriteLine("Query filtered from online results.");
                                }
                            }
                        }

                        // OnlineResult, holding the offline and online hits, is sent as the final
                        // result along with the text of the latest search.
                        OnSearchResultReceived(this, OnlineResult, true, mSearchText);
                    }
                }
            }
        }
    }
}
