/*
 * Adds no members to ViewRelatedAdaptionStep, so its class type alone distinguishes it.
 */
namespace CYVIVEX.Data.DynamicLiveMode.Planning.DTO
{
    public class CreateView : ViewRelatedAdaptionStep
    { }
}
