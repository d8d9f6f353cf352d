using System;

namespace CYVIVEX.SmartModelling.UI.Services
{
  /// <summary>
  /// A smart message: its text and kind, the data it is about, a position (X, Y) and the action the
  /// message offers (null when it offers none).
  /// </summary>
  public class UIServiceSmartMessageEventArgs : System.EventArgs
  {
    public string Message { get; set; }

    public object Data { get; set; }

    public SmartModelerUIService.SmartMessageItemType Type { get; set; }

    public int X { get; set; }

    public int Y { get; set; }

    public Action Callback { get; set; }
  }
}
