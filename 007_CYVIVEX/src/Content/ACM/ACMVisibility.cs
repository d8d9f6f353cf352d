/*
 * Visibility states; Visible is 0, so an unset value reads as Visible.
 */
namespace CYVIVEX.Content.ACM
{
    public enum ACMVisibility
    {
        Hidden = -1,
        Visible = 0
    }
}
