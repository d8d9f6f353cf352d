/*
 * Three async captures (photo or video, photo only, video only), each yielding CapturedMediaInfo.
 */
using System.Threading.Tasks;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface IMediaCaptureManager
    {
        Task<CapturedMediaInfo> CapturePhotoOrVideo();
        Task<CapturedMediaInfo> CapturePhoto();
        Task<CapturedMediaInfo> CaptureVideo();
    }
}
