/*
 * Adds only the RecursiveDrop flag to the inherited view fields.
 */
namespace CYVIVEX.Data.DynamicLiveMode.Planning.DTO
{
    public class DropView : ViewRelatedAdaptionStep
    {
        public bool RecursiveDrop { get; set; }
    }
}
