/*
 * Scanning settings: code and OCR switches, a try-harder flag, a post-process regex, an unlock
 * timeout, a teach-unknown flag, barcode format lists and untyped OCR profiles.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface IScanSettings : ISettingsBase
    {
        bool ScanCodes { get; set; }
        bool ScanOCR { get; set; }
        bool CodesTryHarder { get; set; }
        string PostProcessRegex { get; set; }
        int UnlockByScanTimeOut { get; set; }
        bool TeachUnknownMarkers { get; set; }

        /// <summary>
        /// Of the three format lists only CurrentBarcodeFormats has a setter.
        /// </summary>
        List<String> AvalailableBarcodeFormats { get; }

        List<String> CurrentBarcodeFormats { get; set; }

        List<String> ActiveBarcodeFormats { get; }

        List<Object> AvailableOCRProfiles { get; set; }

        Object CurrentOCRProfile { get; set; }
    }
}
