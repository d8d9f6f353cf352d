/*
 * Timer callback signature that receives an untyped state object.
 */
namespace CYVIVEX.WinX.Library
{
    public delegate void TimerCallback(object state);
}
