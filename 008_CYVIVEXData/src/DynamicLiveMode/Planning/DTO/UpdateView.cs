/*
 * Adds no members, so only its type separates it from CreateView.
 */
namespace CYVIVEX.Data.DynamicLiveMode.Planning.DTO
{
    public class UpdateView : ViewRelatedAdaptionStep
    { }
}
