using System;
using System.Linq;

namespace CYVIVEX.WinX.Library.Enum
{
    /// <summary>
    /// Explicit values may be stored in settings, so do not renumber them.
    /// </summary>
    public enum LocationMode
    {
        UseAll = 0, // use gps location if exists else location by wifi location 
        ManualOnly = 1  // only use the location coordinates setload from the application ignoring 
                        // any other location of the device 
    }
}
