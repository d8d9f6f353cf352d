/*
 * Read-only drawing values for a geographic line item (color, width, line type, locations,
 * z-level), plus a settable IsSelected, with INotifyPropertyChanged change notification.
 */
using System.Collections.Generic;
using System.ComponentModel;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface IGeographyItemViewModel : INotifyPropertyChanged
    {
        int LineColor { get; }
        int LineWidth { get; }
        GeographyLineType LineType { get; }
        IList<IGeoInformation> Locations { get; }
        int ZLevel { get; }
        bool IsSelected { get; set; }

    }
}
