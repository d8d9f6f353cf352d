/*
 * Receives the search results for one scan and turns them into side effects and user feedback.
 * OnSearchFinished forwards matches to the receiver only when their UIDs and versions differ from
 * the previous call on the same instance. For distinctive search types it also fires OnFound on
 * matches with full probability and may hand the matches to the geo-info utilizer. It then shows
 * system toasts for final or intermediate results. These toasts are throttled by two static
 * timestamps shared by all callback instances, so feedback from successive scans is limited across
 * searches. OnSearchStarted does nothing.
 */
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Kernel.Search;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CYVIVEX.Kernel.Scanning
{
    public class ScanSearchCallback : ISearchCallback
    {
        /// <summary>
        /// Shared by all instances; limits toasts for positive final results to one every two
        /// seconds.
        /// </summary>
        private static DateTime m_timeOfLastPositiveScanResult = DateTime.MinValue;

        // POS-0194: Noch nicht bekannter Gegenstand wird erkannt und Inhalt aber nicht angezeigt
        // Wir haben "immer wieder" einen leeren Modelviewer gehabt, auch ohne irgendwelche Offline-Suche o.a.
        // Das bedeutet, dass in einem wiederholten Callback waehrend der Inactivity-Zeit noch eine Nachricht an den ScanResultReceiver gesendet wird, auch wenn der Content schon geoeffnet ist.
        // Es wird noch einmal "eingestiegen".
        private static DateTime m_timeOfLastEmptyOfflineResultMessage = DateTime.MinValue;

        /// <summary>
        /// Same literal that ScanResultHandler writes into the search parameter's Extras.
        /// </summary>
        public const string LLA_Detected_Tag = "LLA_Detected";

        public ScanSearchCallback(ScanEventArgs args, IScanResultReceiver receiver)
        {
            this.Args = args;
            this.Receiver = receiver;
        }

        /// <summary>
        /// Null until the first changed result arrives, so the first result of a search never
        /// counts as identical.
        /// </summary>
        private IList<SearchMatch> LastResult { get; set; }

        private ScanEventArgs Args { get; set; }
        private IScanResultReceiver Receiver { get; set; }

        /// <summary>
        /// True only when the data provider has an optical-code scan query classification and at
        /// least one infrastructure object fulfils it. It is false when the provider or the
        /// classification is missing, and it is evaluated anew on each access.
        /// </summary>
        public bool OnlineQueryExists
        {
            get
            {
                var osqc = Kernel.DataProvider?.GetClassificationManager().GetOpticalCodeScanQueryClassification();
                if (osqc != null)
                {
                    return Kernel.DataProvider?.GetInfrastructureObjects()?.FirstOrDefault(o => osqc.FullfilledBy(o)) != null;
                }

                return false;
            }
        }

        /// <summary>
        /// A null result or a null match list is ignored entirely, with no forwarding and no toast.
        /// </summary>
        public void OnSearchFinished(SearchResult result)
        {
            if (result != null && result.Matches != null)
            {
                // One search may report several times, for example intermediate and then final.
                // Unchanged matches are not forwarded again, but they still reach the feedback
                // branch below.
                bool identicalResult = IsResultEqual(this.LastResult, result.Matches);

                if (!identicalResult)
                {
                    this.LastResult = new List<SearchMatch>(result.Matches);

                    if (result.Parameter != null && IsResultDistinctive(result.Parameter.Type))
                    {
                        foreach (SearchMatch match in result.Matches)
                        {
                            // Only matches with a probability of exactly 100 are treated as found.
                            if (match != null && match.Object != null && match.Probability == 100)
                            {
                                match.Object.OnFound();
                            }
                        }

                        object llaMarkerDetectedObj = null;
                        // Geo handling is skipped only when Extras holds a bool true under the
                        // tag. Missing Extras, a missing key, a non-bool value or false all let it
                        // run.
                        if (result.Parameter.Extras == null || !result.Parameter.Extras.TryGetValue(LLA_Detected_Tag, out llaMarkerDetectedObj) || !(llaMarkerDetectedObj is bool) || !((bool)llaMarkerDetectedObj))
                        {
                            //checking for any geo-infos, but not for the Zenrizo optical code search (POS0317)
                            if (Args.Type != SearchType.SearchOpticalCodeZenrizo)
                            {
                                Kernel.GeoInfoUtilizer?.CheckResultForGeoObject(result.Matches);
                            }
                        }
                    }


                    // Forwarded for every changed result, whether or not the search type is
                    // distinctive.
                    this.Receiver?.OnScanSearchResult(result.Matches, Args);
                }

                // Feedback is given only when the receiver asks for it, and never for online
                // optical-code searches.
                if (this.Receiver != null && this.Receiver.GiveFeedback() && result.Parameter != null && result.Parameter.Type != SearchType.SearchOpticalCodeOnline)
                {
                    if (result.IsFinal)
                    {
                        if (result.Matches != null && result.Matches.Count > 0)
                        {
                            // Two positive final results 1.5 seconds apart show only one toast.
                            if ((DateTime.Now - m_timeOfLastPositiveScanResult) > TimeSpan.FromSeconds(2))
                            {
                                Kernel.PlatformUtils?.ShowSystemToast(Kernel.PlatformUtils?.GetResourceString("ScanManager_Message"), string.Format(Kernel.PlatformUtils?.GetResourceString("FinalResult_Message"), result.Parameter.Value));
                                m_timeOfLastPositiveScanResult = DateTime.Now;
                            }
                        }
                        else if (Kernel.SyncManager.SyncMode == CYVIVEX.Library.Enum.SyncMode.Offline)
                        {
                            // In offline sync mode an empty final result shows the "no local
                            // result" toast at most once every five seconds.
                            if ((DateTime.Now - ScanSearchCallback.m_timeOfLastEmptyOfflineResultMessage) > TimeSpan.FromSeconds(5))
                            {
                                Kernel.PlatformUtils.ShowSystemToast(Kernel.PlatformUtils?.GetResourceString("NoScanResult_Message_Title"), string.Format(Kernel.PlatformUtils?.GetResourceString("NoLocalScanResult_Message"), result.Parameter.Value));
                                ScanSearchCallback.m_timeOfLastEmptyOfflineResultMessage = DateTime.Now;
                            }
                        }
                        else if (OnlineQueryExists)
                        {
                            // With an online query configured, this toast is not throttled.
                            Kernel.PlatformUtils.ShowSystemToast(Kernel.PlatformUtils?.GetResourceString("NoScanResult_Message_Title"), string.Format(Kernel.PlatformUtils?.GetResourceString("NoScanResult_Message"), result.Parameter.Value));
                            return;
                        }
                    }
                    else
                    {
                        // Intermediate result: a message is built from the matches, and the
                        // sub-message stays null unless the result is empty.
                        var message = "";
                        var subMessage = null as string;

                        if (result.Matches != null && result.Matches.Count > 0)
                        {
                            // A single match with display strings is named by its first string;
                            // any other count is shown as a number.
                            if (result.Matches.Count == 1 && result.Matches[0].Object.DisplayStrings.Length > 0)
                            {
                                message += string.Format(Kernel.PlatformUtils?.GetResourceString("VerifyResult_Message"), result.Matches[0].Object.DisplayStrings[0]);
                            }
                            else
                            {
                                message += string.Format(Kernel.PlatformUtils?.GetResourceString("VerifyObjectsResult_Message"), result.Matches.Count);
                            }

                            // The match message is shown only for changed results when an online
                            // query exists; otherwise it is built but not displayed.
                            if (!identicalResult && OnlineQueryExists)
                            {
                                Kernel.PlatformUtils?.ShowSystemToast(message, subMessage);
                                return;
                            }
                        }
                        else if ((DateTime.Now - ScanSearchCallback.m_timeOfLastEmptyOfflineResultMessage) > TimeSpan.FromSeconds(5))
                        {
                            // For an empty intermediate result the toast appears only if the
                            // result changed, but the timestamp advances either way, so identical
                            // empty results also restart the five-second window.
                            message += Kernel.PlatformUtils?.GetResourceString("NoLocalScanResult_Message_Title");
                            subMessage = string.Format(Kernel.PlatformUtils?.GetResourceString("NoLocalScanResult_Message"), this.Args.Value);
                            if (!identicalResult)
                            {
                                Kernel.PlatformUtils?.ShowSystemToast(message, subMessage);
                            }
                            ScanSearchCallback.m_timeOfLastEmptyOfflineResultMessage = DateTime.Now;
                        }


                    }
                }
            }
        }

        /// <summary>
        /// Search types whose results trigger OnFound and the geo-info check; all other types are
        /// only forwarded.
        /// </summary>
        private bool IsResultDistinctive(SearchType type)
        {
            switch (type)
            {
                case SearchType.SearchOpticalCodeOffline:
                case SearchType.SearchOpticalCodeOnline:
                case SearchType.Offline_SearchOpticalCodeOnline:
                case SearchType.Manual:
                    return true;
                default:
                    return false;
            }
        }

        public void OnSearchStarted(SearchResult result)
        {
        }

        /// <summary>
        /// True when both lists have the same count and every match in result1 has a match in
        /// result2 with the same UID and Version.
        /// </summary>
        private bool IsResultEqual(IList<SearchMatch> result1, IList<SearchMatch> result2)
        {
            // A missing previous list is never equal, which makes the first result always count as
            // changed.
            if (result1 == null || result2 == null)
            {
                return false;
            }

            if (result1.Count != result2.Count)
            {
                return false;
            }

            foreach (SearchMatch match1 in result1)
            {
                bool result = false;
                int index = 0;
                bool willBreak = false;

                // Finds the first match in result2 with the same UID and compares versions only on
                // that one. For example, [A v1, B v2] equals [B v2, A v1], but not [A v2, B v2].
                while (index < result2.Count && !willBreak)
                {
                    SearchMatch match2 = result2[index];

                    willBreak = match1.Object != null && match2.Object != null && match1.Object.UID.Equals(match2.Object.UID);
                    if (willBreak)
                    {
                        result = match1.Object.Version == match2.Object.Version;
                    }

                    index++;
                }

                // Unequal when no UID match was found, which includes every match whose Object is
                // null, or when the versions differ.
                if (!(result && willBreak))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
