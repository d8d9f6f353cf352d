/*
 * Carries the selection list passed with SmartModelerUIService's selection events; the list is
 * null when the selection is cleared with null.
 */
using System.Collections.Generic;
using CYVIVEX.SmartModelling.UI.ViewModel;

namespace CYVIVEX.SmartModelling.UI.Services
{
  public class UIServiceSelectionEventArgs : System.EventArgs
  {
    private List<ViewModelBase> _selection;
    public List<ViewModelBase> CurrentSelection
    {
      get { return _selection; }
      set { _selection = value; }
    }
  }
}
