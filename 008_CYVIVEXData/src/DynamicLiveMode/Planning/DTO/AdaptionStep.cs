/*
 * Abstract base for adaption steps; the protected constructor leaves instantiation to subclasses.
 */
namespace CYVIVEX.Data.DynamicLiveMode.Planning.DTO
{
    public abstract class AdaptionStep
    {
        protected AdaptionStep() { }
    }
}
