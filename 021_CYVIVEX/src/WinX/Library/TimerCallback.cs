/*
 * Declares a timer callback that receives a single state object.
 */
using System.Threading;

namespace CYVIVEX.WinX.Library
{
    public delegate void TimerCallback(object state);
}
