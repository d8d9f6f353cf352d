/*
 * Collects an update's count, result and success flag alongside inherited error-container data.
 */
namespace CYVIVEX.Service
{
    public class UpdateContentDiagnostics : ErrorContainer
    {
        public int UpdateCount { get; set; }
        public UpdateContentResult UpdateContentResult { get; set; }
        public bool Success { get; set; }
    }
}
