/*
 * Three view creation states; Error has the value 100, not 2.
 */
namespace CYVIVEX.Data.DynamicLiveMode
{
    public enum ViewCreationState
    {
        Disabled = 0,
        Enabled = 1,
        Error = 100
    }
}
