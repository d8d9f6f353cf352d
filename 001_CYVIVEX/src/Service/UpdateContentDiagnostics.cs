/*
 * Carries a content update's count, its detailed result and a success flag, alongside whatever
 * ErrorContainer holds.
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
