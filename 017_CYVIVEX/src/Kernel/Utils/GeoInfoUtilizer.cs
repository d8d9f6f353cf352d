/*
 * Reads geographic data from content objects through the session's classifications and applies it
 * as the current location. CheckResultForGeoObject runs when a profile setting allows it. It picks
 * the first search match that fulfils the geo classification and passes it to TryUseGeoInfo.
 * TryUseGeoInfo gets a position from TryGetGeoInfo, sets it on the location manager and navigates
 * the POI group manager to the object. The last reported object, position and toast time suppress
 * repeated toasts for the same object at nearly the same place within 30 seconds.
 */
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Kernel.Search;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Positioning;
using CYVIVEX.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CYVIVEX.Kernel.Utils
{
    public class GeoInfoUtilizer : IGeoInfoUtilizer
    {
        private string sessionId;

        /// <summary>
        /// Together with the next two fields, this describes the last toast shown; these fields are
        /// used only to suppress repeats.
        /// </summary>
        private Position mLastReportedPosition = new Position();
        private Guid? mLastReportedObjectID = Guid.Empty;

        private DateTime mLastGeoInfoToastTime = DateTime.MinValue;

        public GeoInfoUtilizer(string sessionId)
        {
            this.sessionId = sessionId;
        }

        protected IClassificationManager ClassificationManager
        {
            get
            {
                return Kernel.GetClassificationManager(sessionId);
            }
        }

        /// <summary>
        /// The view-point classification is tried first. The generic geo classification is used
        /// only when the first is absent, not fulfilled, or gives no data. On failure pos is null
        /// and false is returned.
        /// </summary>
        public bool TryGetGeoInfo(IWinXContent content, out Position pos)
        {
            IGeoClassification cls = this.ClassificationManager.GetGeoClassification();
            IViewPointGeoClassification vpCls = this.ClassificationManager.GetViewPointGeoClassification();
            var locationSettings = Kernel.ApplicationSettings.CurrentProfile.LocationSettings;
            var poiManager = Kernel.POIGroupManager;

            GeoInformation info = new GeoInformation();
            pos = null;
            if (((vpCls != null && vpCls.FullfilledBy(content) && vpCls.TryGetViewPointGeoData(content, out info))
                || (cls != null && cls.FullfilledBy(content) && cls.TryGetGeoData(content, out info))))
            {
                pos = new Position()
                {
                    Latitude = info.Latitude,
                    Longitude = info.Longitude,
                    Altitude = info.Altitude
                };
                return true;
            }
            return false;
        }

        public IWinXContent GetFirstMatchingGeoInfoObject(IList<SearchMatch> results)
        {
            if (results != null && results.Count > 0)
            {
                IGeoClassification cls = this.ClassificationManager.GetGeoClassification();
                // Only the generic geo classification is checked here, and a null classification
                // means no match is found.
                var match = results.FirstOrDefault(x => cls != null && cls.FullfilledBy(x.Object));
                if (match != null)
                {
                    return match.Object;
                }
            }
            return null;
        }

        public void TryUseGeoInfo(IWinXContent content, bool showToast = true)
        {
            var locationSettings = Kernel.ApplicationSettings.CurrentProfile.LocationSettings;
            ILocationManager locManager = LocationManager.GetInstance(locationSettings);
            IPOIGroupManager groupManager = Kernel.POIGroupManager;

            string toastMessage = "";

            Position pos;
            if (this.TryGetGeoInfo(content, out pos))
            {
                Position currentPos = locManager.CurrentPosition;
                // The previous position is kept so that the toast can be skipped when the new
                // position equals it.
                locManager.CurrentPosition = pos;

                showToast = showToast && !pos.Equals(currentPos);

                groupManager.NavigateToItem(content);

                // Uses the first display string as the object's name. On failure the position and
                // navigation stay unchanged, and only the failure message is prepared.
                toastMessage = string.Format(Resources.UseGeoInfo_Success, content.DisplayStrings[0], pos.ToString());
            }
            else
            {
                toastMessage = string.Format(Resources.UseGeoInfo_Failed, content.ToString());
            }

            if (showToast && Kernel.PlatformUtils != null)
            {
                // No toast is shown when fewer than 30 seconds have passed, the UID is the same,
                // and either both positions are null or their Distance2D is at most 0.1. For
                // example, the same object 10 seconds later at distance 0.05 shows nothing.
                if ((DateTime.Now - this.mLastGeoInfoToastTime).TotalSeconds < 30 && this.mLastReportedObjectID.Equals(content?.UID) && (this.mLastReportedPosition == null || pos == null ? this.mLastReportedPosition == pos : !(this.mLastReportedPosition.Distance2D(pos) > 0.1)))
                {
                    return;
                }

                Kernel.PlatformUtils.ShowSystemToast(Resources.UseGeoInfo, toastMessage, null, null);
                // Updated only when a toast is actually shown.
                this.mLastReportedObjectID = content?.UID;
                this.mLastReportedPosition = pos;
                this.mLastGeoInfoToastTime = DateTime.Now;
            }
        }

        public void CheckResultForGeoObject(IList<SearchMatch> results)
        {
            // Does nothing unless the current profile's AR settings enable using geo data from
            // scan results.
            if (results != null && Kernel.ApplicationSettings.CurrentProfile.ARSettings.UseGeoFromScanResult)
            {
                IWinXContent gio = this.GetFirstMatchingGeoInfoObject(results);
                if (gio != null)
                {
                    this.TryUseGeoInfo(gio);
                }
            }
        }
    }
}
