/*
 * Scanner settings: which recognizers run (codes, OCR, AR markers), a harder code search, a regex
 * applied after a scan, an unlock timeout, teaching of unknown markers, and barcode format lists
 * kept apart as available, currently chosen and active. Only the current list has a setter; the
 * available and active lists are read-only.
 */
using System.Collections.Generic;

namespace CYVIVEX.Library.Interfaces
{
    public interface IScanSettings : ISettingsBase
    {
        bool ScanCodes { get; set; }
        
        bool ScanOCR { get; set; }
        
        bool ScanARMarker { get; set; }
                
        bool CodesTryHarder { get; set; }
                
        string PostProcessRegex { get; set; }
        
        int UnlockByScanTimeOut { get; set; }
        
        bool TeachUnknownMarkers { get; set; }

        List<string> AvalailableBarcodeFormats { get; }

        List<string> CurrentBarcodeFormats { get; set; }
        
        List<string> ActiveBarcodeFormats { get; }

        // here used to avoid profile project type dependencies
        List<object> AvailableOCRProfiles { get; set; }
        object CurrentOCRProfile { get; set; }
    }


}
