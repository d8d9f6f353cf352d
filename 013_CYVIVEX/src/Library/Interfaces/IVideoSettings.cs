/*
 * Camera settings: resolution lists, the current resolution both as an object and as an index, the
 * selected camera ID, available cameras as an untyped object, and flags for photo cropping and
 * flash.
 */
using System.Collections.Generic;

namespace CYVIVEX.Library.Interfaces
{
    public interface IVideoSettings : ISettingsBase
    {
        List<object> AvailableVideoResolutions { get; set; }

        // here used to avoid profile project type dependencies
        object CurrentVideoResolution { get; set; }

        int CurrentVideoResolutionIndex { get; set; }

        string SelectedCameraId { get; set; }

        object AvailableCameras { get; set; }

        bool CropPhotoMode { get; set; }

        bool IsFlashEnabled { get; set; }
    }
}
