/*
 * Describes a bindable map line drawn through a list of IGeoInformation points. It has an int
 * color and width, a line type, a Z level and a settable selection state.
 */
using System.Collections.Generic;
using System.ComponentModel;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.Library.Interfaces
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
