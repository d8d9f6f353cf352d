using CYVIVEX.Kernel;

namespace CYVIVEX.WinX.Library.Interfaces
{
    // event handler
    public delegate void POIGroupNavigationEventHandler(POIGroupEventItem e);
}
