/*
 * Property lifecycle modes, with upper-case aliases for the same three values.
 */
namespace CYVIVEX.Abstract.Content
{
    public enum PropertyMode
    {
        initialize, active, reInitialize,
        INIT = initialize, NORMAL = active, NEW = reInitialize
    }
}
