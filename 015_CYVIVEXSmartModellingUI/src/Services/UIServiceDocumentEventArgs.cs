using CYVIVEX.WPF.Gemini.Framework;

namespace CYVIVEX.SmartModelling.UI.Services
{
  /// <summary>
  /// Document is null when the document selection was cleared.
  /// </summary>
  public class UIServiceDocumentEventArgs : System.EventArgs
  {
    public IDocument Document { get; set; }
  }
}
