/*
 * Finds content by a scanned QR code or barcode. Offline, it compares against objects that carry
 * optical codes; online, it writes the scanned text into a scan-query object and asks the data
 * provider to load that object's next content level. In All mode the online search runs as a
 * chain: the QR pass runs first, and its completion handler starts a barcode pass with the same
 * text. Each pass records the provider's task identifier, and only a ContentChanged event from
 * that task is accepted. Results collect in OnlineResult, without duplicates and without the query
 * object, before OnSearchResultReceived is raised.
 */
using Lib = CYVIVEX.WinX.Library.Interfaces;

using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;

using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.WinX.Library.Enum;

using CYVIVEX.Abstract.Content;

using CYVIVEX.Kernel.Classification;

using System;

namespace CYVIVEX.Kernel.Scanning
{
   
    public class OpticalCodeSearchManager : BaseSearchManager, ISearchManager
    {
        /// <summary>
        /// Guards awaitedTaskUID, which the search start and the ContentChanged handler both read
        /// and change, so a completion cannot be matched while a pass is being started.
        /// </summary>
        object onlineSearchLock = new object();
        /// <summary>
        /// Identifier of the provider task whose completion is awaited. Null means no online pass
        /// is running, and a new pass starts only then.
        /// </summary>
        Guid? awaitedTaskUID = null;

        public enum ScanModes
        {
            None        = 0,
            QRCode      = 1,
            BarCode     = 2,
            All         = 10
        }

        /// <summary>
        /// Follow-up pass queued by the QR pass in All mode. None means the handler reports results
        /// instead of starting another pass.
        /// </summary>
        ScanModes nextScanMode = ScanModes.None;
        string nextSearchText = null;

        public OpticalCodeSearchManager(Lib.IDataProvider provider, ScanModes mode = ScanModes.All) : base(provider)
        {
            ScanMode = mode;
        }

        private ScanModes ScanMode
        {
            get;
            set;
        }

        Lib.IWinXContent mOpticalCodeScanQuery = null;

        /// <summary>
        /// Returns every object with the optical-code classification, or null when that
        /// classification or the provider result is missing. The scan-query object can appear in
        /// that set, so it is removed to keep it out of the hits.
        /// </summary>
        protected override IList<Lib.IWinXContent> OfflineRawCollection()
        {
            if (GetObjectWithOpticalCodeClassification() != null)
            {
                DataProviderContentResult result = DataProviderInstance.GetContentObjects(GetObjectWithOpticalCodeClassification()) as DataProviderContentResult;

                if (result != null)
                {
                    var opticalCodeScanQuery = GetOpticalCodeScanQuery();

                    if (opticalCodeScanQuery != null)
                    if (result.ResultList.FirstOrDefault(x => x.UID == opticalCodeScanQuery.UID) != null)
                    {
                        result.ResultList = result.ResultList.Where(x => x.UID != opticalCodeScanQuery.UID).ToList();
                        if (Debugger.IsAttached)
                            Debug.WriteLine("Query filtered from online results.");
                    }

                    return result.ResultList;
                }
            }

            return null;
        }

        /// <summary>
        /// Matching is exact, ordinal string equality. "ABC123" against "ABC123" gives
        /// PROBABILITY_MAX, but against "abc123" it gives false and probability 0. Null or empty
        /// text on either side never matches.
        /// </summary>
        protected override bool CompareValue(string text, string compareValue, out int probability)
        {
            probability = 0; 

            if (!string.IsNullOrEmpty(text))
            if (!string.IsNullOrEmpty(compareValue))
            {
                if (text.Equals(compareValue))
                {
                    probability = PROBABILITY_MAX;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Collects the codes to compare according to ScanMode: QRCode reads only the QR code,
        /// BarCode only the barcode, All both, and None neither. Empty codes are dropped, so
        /// content with only a barcode yields one value in All mode. False means no usable code was
        /// found.
        /// </summary>
        protected override bool TryGetCompareValues(Lib.IWinXContent content, out string[] values)
        {
            List<string> retVal = new List<string>();

            if (GetObjectWithOpticalCodeClassification() != null)
            {
                if (ScanMode == ScanModes.QRCode || ScanMode == ScanModes.All)
                {
                    string qrCode = "";
                    if (GetObjectWithOpticalCodeClassification().TryGetQRCode(content, out qrCode))
                    {
                        if (!string.IsNullOrEmpty(qrCode))
                            retVal.Add(qrCode);
                    }
                }

                if (ScanMode == ScanModes.BarCode || ScanMode == ScanModes.All)
                {
                    string barcode = "";

                    if (GetObjectWithOpticalCodeClassification().TryGetBarcode(content, out barcode))
                    {
                        if (!string.IsNullOrEmpty(barcode))
                            retVal.Add(barcode);
                    }
                }
            }

            values = retVal.ToArray();
            return retVal.Count > 0;
        }

        /// <summary>
        /// Online results are used for the FULL, SEARCH and MIXED sync modes. LOCAL, PROXY, any
        /// other mode, or a missing provider keep the search offline.
        /// </summary>
        protected override bool IncludeOnlineResults()
        {
            if (DataProviderInstance != null)
                switch (DataProviderInstance.SyncMode)
                {
                    case SyncMode.FULL:
                    case SyncMode.SEARCH:
                    case SyncMode.MIXED:
                        return true;
                    case SyncMode.LOCAL:
                    case SyncMode.PROXY:
                        return false;
                }

            return false;
        }

        /// <summary>
        /// Reuses the cached query while it is still among the provider's infrastructure objects
        /// and still fulfils the scan-query classification. Otherwise the cache is cleared, and the
        /// first fulfilling infrastructure object, possibly null, becomes the new cached query.
        /// </summary>
        private Lib.IWinXContent GetOpticalCodeScanQuery()
        {
            DataProviderContentResult infraResult = DataProviderInstance.GetInfrastructureObjects() as DataProviderContentResult;

            if (infraResult != null)
            if (infraResult.ResultList != null)
            {
                if (mOpticalCodeScanQuery != null)
                {
                    var instanceObject = infraResult.ResultList.FirstOrDefault(x => x.UID == mOpticalCodeScanQuery.UID);
                    if (instanceObject != null)
                    if (GetOpticalCodeScanQueryClassification().FullfilledBy(instanceObject))
                    {
                        return instanceObject;
                    }

                    mOpticalCodeScanQuery = null;
                }

                if (GetOpticalCodeScanQueryClassification() != null)
                {
                    mOpticalCodeScanQuery = infraResult.ResultList.FirstOrDefault(x => GetOpticalCodeScanQueryClassification().FullfilledBy(x));

                    return mOpticalCodeScanQuery;
                }
            }

            return null;
        }

        /// <summary>
        /// Starting a fresh search forgets any awaited task and queued follow-up text, so late
        /// completions from an earlier search no longer match awaitedTaskUID.
        /// </summary>
        protected override bool StartOnlineSearch(string searchText)
        {
            nextSearchText = null;
            awaitedTaskUID = null;

            return StartOnlineSearch(searchText, ScanMode);
        }

        /// <summary>
        /// Only one pass runs at a time: while a task is awaited, the call does nothing and returns
        /// false. Without a scan query or its classification, the search is reported at once with
        /// null results.
        /// </summary>
        private bool StartOnlineSearch(string text, ScanModes mode)
        {
            bool retVal = false;

            lock (onlineSearchLock)
            {
                if (awaitedTaskUID == null)
                { 
                    var scanQuery = GetOpticalCodeScanQuery();

                    if (scanQuery != null && GetOpticalCodeScanQueryClassification() != null)
                    {
                        // BarCode writes the text into the barcode field and ends the chain. Any
                        // other mode writes the QR field, and All also queues a barcode pass with
                        // the same text.
                        if (mode == ScanModes.BarCode)
                        {
                            GetOpticalCodeScanQueryClassification().SetBarcode(scanQuery, text);
                            this.nextScanMode = ScanModes.None;
                        }
                        else
                        {
                            GetOpticalCodeScanQueryClassification().SetQRCode(scanQuery, text);
                
                            if (mode == ScanModes.All)
                            {
                                this.nextScanMode = ScanModes.BarCode;
                                this.nextSearchText = text;
                            }
                        }

                        // The handler is attached before the load request and removed again if the
                        // provider reports no pending load, so it stays attached only while a task
                        // is awaited.
                        DataProviderInstance.ContentChanged += DataProviderInstance_ContentChanged;

                        DataProviderContentResult result = DataProviderInstance.GetNextContentLevel(scanQuery.UID, null) as DataProviderContentResult;
                        if (result != null && result.LoadData)
                        {
                            awaitedTaskUID = result.Sender;
                            retVal = true;
                        }
                        else
                        {
                            DataProviderInstance.ContentChanged -= DataProviderInstance_ContentChanged;
                        }
                    }
                    else
                        OnSearchResultReceived(this, null, true, text);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Accepts only the content result whose Sender matches the awaited task. Clearing
        /// awaitedTaskUID under the lock makes that match happen once and allows the next pass to
        /// start.
        /// </summary>
        void DataProviderInstance_ContentChanged(object sender, IDataProviderResult e)
        {
            if (e != null)
            if (e is DataProviderContentResult)
            {
                bool cont = false;

                lock (onlineSearchLock)
                {
                    cont = (((DataProviderContentResult)e).Sender == awaitedTaskUID);

                    if (cont)
                        awaitedTaskUID = null;
                }

                if (cont)
                {
                    DataProviderInstance.ContentChanged -= DataProviderInstance_ContentChanged;

                    if (this.OnlineResult != null)
                    {
                        var scanQueryObject = GetOpticalCodeScanQuery();

                        // Each hit gets PROBABILITY_MAX. A hit whose UID is already in
                        // OnlineResult is skipped through SearchResult equality, and the
                        // scan-query object is filtered out.
                        foreach (Lib.IWinXContent result in ((DataProviderContentResult)e).ResultList)
                        {
                            SearchResult searchResult = new SearchResult(result, PROBABILITY_MAX);
                            if (!OnlineResult.Contains(searchResult))
                            {
                                if (scanQueryObject == null || result.UID != scanQueryObject.UID)
                                    OnlineResult.Add(searchResult);
                                else if (Debugger.IsAttached)
                                    Debug.WriteLine("Query filtered from online results.");
                                    
                            }
                        }

                        // Either the queued barcode pass starts, and this handler runs again for
                        // it, or the collected OnlineResult is reported. A follow-up that cannot
                        // start is reported straight away.
                        if (nextScanMode == ScanModes.None || !StartOnlineSearch(nextSearchText, nextScanMode))
                            OnSearchResultReceived(this, this.OnlineResult, true, nextSearchText);
                    }
                }
            }
        }
    }
}
