using CYVIVEX.SmartModelling.UI.Interfaces;

namespace CYVIVEX.SmartModelling.UI.Services
{
  /// <summary>
  /// Project is null when the current project was closed.
  /// </summary>
  public class UIServiceProjectEventArgs : System.EventArgs
  {
    public IProjectViewModule Project { get; set; }
  }
}
