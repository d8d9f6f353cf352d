/*
 * Video settings: untyped resolution list with current value and index, camera id, untyped
 * available cameras, and a crop-photo flag.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface IVideoSettings : ISettingsBase
    {
        List<Object> AvailableVideoResolutions { get; set; }

        Object CurrentVideoResolution { get; set; }

        int CurrentVideoResolutionIndex { get; set; }

        String SelectedCameraId { get; set; }

        Object AvailableCameras { get; set; }

        bool CropPhotoMode { get; set; }
    }
}
