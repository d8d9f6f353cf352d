/*
 * Event signature carrying a SyncMode value to handlers.
 */
using CYVIVEX.WinX.Library.Enum;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public delegate void SyncModeChangedHandler(object sender, SyncMode syncMode);
}
