/*
 * Answers whether one content object is visible.
 */
namespace CYVIVEX.Library.Interfaces
{
    public interface IVisibilityStateManager
    {
        bool IsVisisble(IWinXContent content);
    }
}
