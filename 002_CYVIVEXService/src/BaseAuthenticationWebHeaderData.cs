/*
 * Holds the device and application details that a client sends as HTTP headers, read once in the
 * constructor. Subclasses add their own headers by overriding Intialize and calling the base
 * version first.
 */
using System.Net;
using CYVIVEX.Kernel;
using CYVIVEX.Service.DTO.V220;

namespace CYVIVEX.Service
{
    internal class BaseAuthenticationWebHeaderData
    {
        public string DeviceName { get; set; }
        public string Application { get; set; }
        public string Context { get; set; }
        public int ServiceVersion { get; set; }
        public OSTypes OsType { get; set; }
        public string osVersionCode { get; set; }
        public string Model { get; set; }
        public string Manufacturer { get; set; }
        public GeoInformation Geo { get; set; }

        public BaseAuthenticationWebHeaderData(WebHeaderCollection headers)
        {
            // Intialize is virtual and called from here, so an override runs before the derived
            // constructor body and may only rely on the headers passed in.
            if (headers != null)
                Intialize(headers);
        }

        protected virtual void Intialize(WebHeaderCollection headers)
        {
            DeviceName = headers["deviceName"];
            Application = headers["appName"];
            Context = headers["contextName"];
            Model = headers["model"];
            osVersionCode = headers["versioncode"];
            Manufacturer = headers["manufacturer"];
            OsType = ConvertToOSType(headers["os"]);

            string serviceVersionCandidate = headers["serviceVersion"];
            // A missing or non-numeric version leaves ServiceVersion at 0, and the processors
            // still hand that 0 to the version conversion.
            if (!string.IsNullOrEmpty(serviceVersionCandidate) && int.TryParse(serviceVersionCandidate, out int sv))
                ServiceVersion = sv;

            string geoCandidate = headers["geo"];
            // Geo stays null when the header is absent or does not parse.
            if (!string.IsNullOrEmpty(geoCandidate) && GeoInformation.TryParse(geoCandidate, out GeoInformation geo))
            {
                Geo = geo;
            }
        }

        /// <summary>
        /// Matching ignores case through ToLower and accepts full names, short forms and numeric
        /// codes; for example "Droid" becomes "droid" and maps to Android, while "7", null or an
        /// empty value give Unknown.
        /// </summary>
        public static OSTypes ConvertToOSType(string info)
        {
            if (!string.IsNullOrEmpty(info))
            {
                switch (info.ToLower())
                {
                    case "android":
                    case "droid":
                    case "and":
                    case "1":
                        return OSTypes.Android;
                    case "windows":
                    case "win":
                    case "winx":
                    case "2":
                        return OSTypes.Windows;
                    case "web":
                    case "3":
                        return OSTypes.Web;
                    case "x_ios":
                    case "ios":
                    case "4":
                        return OSTypes.iOS;
                    case "x_droid":
                    case "x_and":
                    case "x_android":
                    case "5":
                        return OSTypes.XamarinAndroid;
                    case "x_win":
                    case "x_windows":
                    case "6":
                        return OSTypes.XamarinWindows;
                    case "hololens2":
                    case "hololens":
                    case "12":
                        return OSTypes.HoloLens2;
                }
            }

            return OSTypes.Unknown;
        }
    }
}
