/*
 * Filters incoming scan events and turns the accepted ones into searches. A value of the same scan
 * type that repeats within a few seconds is dropped unless the event is forced. Text that parses
 * as smart markers is split: LLA markers may move the selected location, and the first
 * identification marker supplies the search value. Plain text is searched as it is. Each search
 * goes to the kernel's search manager with a ScanSearchCallback that carries the original event
 * and receiver. The last value for each type is kept in LastScanResults, which
 * CheckIsScanResultNew both reads and updates.
 */
using CYVIVEX.Kernel.Scanning.Marker;
using CYVIVEX.Kernel.Search;
using CYVIVEX.Positioning;
using CYVIVEX.Utility;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace CYVIVEX.Kernel.Scanning
{
    public class ScanResultHandler : IScanResultHandler
    {
        /// <summary>
        /// Minimum number of seconds between two location changes caused by LLA markers, measured
        /// against mTimeOfLastLLAPosition.
        /// </summary>
        private const int _DefaultLLAPositionUpdateTime = 3;

        /// <summary>
        /// Seconds after which the same value counts as new again: a value accepted at t=0 is
        /// ignored at t=4 and accepted at t=6, and exactly 5 seconds still counts as a repeat
        /// because the check is strictly greater.
        /// </summary>
        public const int _SearchResultInactivityTime = 5;

        /// <summary>
        /// Starts at construction time, so LLA markers scanned in the first three seconds after the
        /// handler is created are not applied.
        /// </summary>
        private DateTime mTimeOfLastLLAPosition = DateTime.Now;

        //Dictionary value is last scan result
        private IDictionary<SearchType, ScanResult> LastScanResults = new Dictionary<SearchType, ScanResult>();


        public ScanResultHandler(string sessionId)
        {
            this.SessionId = sessionId;
        }

        protected string SessionId { get; private set; }

        /// <summary>
        /// Read from the kernel on every use; if it is null the null-conditional call below simply
        /// starts no search.
        /// </summary>
        private ISearchManager SearchManager
        {
            get
            {
                return Kernel.SearchManager;
            }
        }
        /// <summary>
        /// Compares the current position with the marker by exact equality of latitude, longitude
        /// and altitude. On a match only the "already there" toast is shown. Otherwise the marker
        /// becomes the profile's selected LLA. The receiver may be null, in which case the setting
        /// still changes but there is no sound or toast.
        /// </summary>
        private void SetLLAMarkerLocation(IMarkerScanResultReceiver receiver, LLAMarker marker)
        {
            string name = !string.IsNullOrEmpty(marker.Name) ? marker.Name : marker.ToString();

            var settings = Kernel.ApplicationSettings.CurrentProfile.LocationSettings;
            Position position = LocationManager.GetInstance(settings).CurrentPosition;
            if (position != null && position.Latitude == marker.Latitude && position.Longitude == marker.Longitude && position.Altitude == marker.Altitude)
            {
                //If the LLA position is already set to this position, just notify the user and exit this method
                if (receiver != null)
                {
                    receiver.ShowToastMessage(string.Format(Resources.AlreadyThere_Message, name));
                }
                return;
            }
            else
            {
                if (receiver != null)
                {
                    receiver.PlayBeamSound();
                }

                Kernel.ApplicationSettings.CurrentProfile.LocationSettings.SelectedLLA = marker;

                if (receiver != null)
                {
                    receiver.ShowToastMessage(string.Format(Resources.ForceLocation_Message, name));
                }
            }
        }

        /// <summary>
        /// Null args are ignored. CheckIsScanResultNew runs before Forced is tested, so even forced
        /// events record their value and timestamp.
        /// </summary>
        public void HandleScanResult(ScanEventArgs args, IScanResultReceiver receiver = null)
        {
            if (args != null)
            {
                if (this.CheckIsScanResultNew(args) || args.Forced)
                {
                    List<IMarker> markers = null;
                    // When the text is a marker list, only marker content is used, and a list
                    // without an identification marker starts no search.
                    if(MarkerManager.TryTextIsSmartMarker(args.Value, out markers) && markers != null)
                    {
                        var llaMarkers = markers.Where(m => m != null && m.Type == MarkerTypes.LLA);
                        var identificationMarkers = markers.Where(m => m != null && m.Type == MarkerTypes.Identification);

                        foreach (var llaMarker in llaMarkers)
                        {
                            // All LLA markers of one scan test the same timer; once the first is
                            // applied the timer resets, so the rest of that scan's markers are
                            // skipped.
                            if (DateTime.Now - this.mTimeOfLastLLAPosition >= TimeSpan.FromSeconds(_DefaultLLAPositionUpdateTime))
                            {
                                this.SetLLAMarkerLocation(receiver as IMarkerScanResultReceiver, llaMarker as LLAMarker);
                                this.mTimeOfLastLLAPosition = DateTime.Now;
                            }
                        }

                        // Only the first identification marker counts, and the cast yields null
                        // unless it has a string ID, which also ends processing.
                        var identificationMarker = identificationMarkers.FirstOrDefault() as IIdentificationMarker<string>;

                        if (identificationMarker != null)
                        {
                            var searchValue = !string.IsNullOrEmpty(identificationMarker.ID) ? identificationMarker.ID : identificationMarker.ToString();
                            // Passes whether any LLA marker was present, so the callback skips
                            // geo-info handling and does not move the position a second time from
                            // a search match.
                            this.HandleScanResult(args, searchValue, llaMarkers.Any(), receiver);
                        }
                    }
                    else
                    {
                        this.HandleScanResult(args, args.Value, false, receiver);
                    }
                }
            }
        }

        /// <summary>
        /// Empty values start no search; the event's offline-only flag selects
        /// SearchMode.OfflineOnly.
        /// </summary>
        private void HandleScanResult(ScanEventArgs args, string value, bool llaDetected, IScanResultReceiver receiver)
        {
            if (!string.IsNullOrEmpty(value))
            {

                SearchParameter searchParameter = new SearchParameter() { Type = args.Type, Value = value, Mode = args.OfflineSearchOnly ? SearchMode.OfflineOnly : SearchMode.Default };
                if (llaDetected)
                {
                    // The key must equal ScanSearchCallback.LLA_Detected_Tag, and the callback
                    // only acts on it when the value is a bool true.
                    searchParameter.Extras["LLA_Detected"] = llaDetected;
                }
                this.SearchManager?.Search(searchParameter, new ScanSearchCallback(args, receiver));
            }
        }
        /// <summary>
        /// Returns false for null args or an empty value. A value is new when its type has no
        /// entry, when it differs from the stored value, or when more than
        /// _SearchResultInactivityTime seconds have passed. The timestamp is refreshed only for new
        /// values, so a value scanned without pause is accepted again about every five seconds.
        /// </summary>
        private bool CheckIsScanResultNew(ScanEventArgs args)
        {
            bool isNew = false;

            if (args != null && !string.IsNullOrEmpty(args.Value))
            {
                ScanResult lastResult = null;
                if (this.LastScanResults.TryGetValue(args.Type, out lastResult) && lastResult != null)
                {
                    isNew = (args.Value != lastResult.Value || (DateTime.Now - lastResult.Timestamp).TotalSeconds > _SearchResultInactivityTime);
                }
                else
                {
                    isNew = true;
                }
                if(isNew)
                {
                    this.LastScanResults[args.Type] = new ScanResult() { Value = args.Value, Timestamp = DateTime.Now };
                }
            }

            return isNew;
        }
    }

    internal class ScanResult
    {
        public string Value { get; set; }

        public DateTime Timestamp { get; set; }
    }
}
