/*
 * Declares a scan manager that tests whether text is a smart marker and yields its markers. It
 * also searches content by optical marker code and delivers the hits through the
 * SearchResultReceived event.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel.Scanning.Marker;

namespace CYVIVEX.Kernel.Scanning
{
    /// <summary>
    /// Ways of matching a searched code against stored IDs; Probability goes together with the
    /// probability threshold parameter.
    /// </summary>
    public enum IDMatching
    {
        Exact,
        Like,
        Trim,
        LikeTrim,
        Probability
    }

    public interface IScanManager
    {
        bool TryTextIsSmartMarker(string markerText, out List<IMarker> markers);

        Guid? LoginUID { get; set; }

        /// <summary>
        /// Returns nothing; results arrive through SearchResultReceived. Online search is off by
        /// default and the threshold defaults to 75.
        /// </summary>
        void SearchOpticalMarker(string searchCode, IDMatching matching, bool includeOnline = false, int probabilityTheshold = 75);
        void SearchOpticalMarker(IIdentificationMarker<string> marker, IDMatching matching, bool includeOnline = false, int probabilityTheshold = 75);
        event SearchResultReceivedHandler SearchResultReceived;
    }
}
