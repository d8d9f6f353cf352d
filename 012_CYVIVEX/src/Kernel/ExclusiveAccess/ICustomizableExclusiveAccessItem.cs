/*
 * An item that supplies its own custom check-out status on request.
 */
namespace CYVIVEX.Kernel.ExclusiveAccess
{
    public interface ICustomizableExclusiveAccessItem
    {
        CustomCheckOutStatus GetCheckOutStatus();
    }
}
