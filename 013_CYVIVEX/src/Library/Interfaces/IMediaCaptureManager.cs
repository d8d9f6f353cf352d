/*
 * Declares async capture of a photo, a video or either, each returning CapturedMediaInfo.
 */
using System.Threading.Tasks;
using CYVIVEX.Library.Classes;

namespace CYVIVEX.Library.Interfaces
{
    public interface IMediaCaptureManager
    {
        Task<CapturedMediaInfo> CapturePhotoOrVideo();
        Task<CapturedMediaInfo> CapturePhoto();
        Task<CapturedMediaInfo> CaptureVideo();
    }
}
