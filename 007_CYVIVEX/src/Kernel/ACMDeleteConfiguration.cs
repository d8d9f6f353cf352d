/*
 * Deletion rules for content; Forbidden is an alias of NotDeleteable (0).
 */
namespace CYVIVEX.Kernel
{
    public enum ACMDeleteConfiguration
    {
        NotDeleteable, RemoveFromOwner, Deleteable,
        Forbidden = NotDeleteable
    }
}
