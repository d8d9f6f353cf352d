/*
 * Two visibility states, with hidden stored as minus one and visible as zero.
 */
namespace CYVIVEX.Content.ACM
{
    public enum ACMVisibility
    {
        Hidden = -1,
        Visible = 0
    }
}
