/*
 * The exported output tool. It accumulates text in a StringBuilder and raises a change
 * notification for Text after each append or clear.
 */
using System.ComponentModel.Composition;
using System.Text;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Services;

namespace CYVIVEX.SmartModelling.UI.Common.Modules.Output
{
    /// <summary>
    /// The output panel, docked at the bottom: the lines written to it, oldest first.
    /// </summary>
    [Export(typeof(IOutput))]
    public class OutputViewModel : Tool, IOutput
    {
        /// <summary>
        /// Also used as the lock object. Every read and write of the buffer takes this lock, so
        /// callers on different threads do not interleave within a line.
        /// </summary>
        private readonly StringBuilder _text = new StringBuilder();

        public OutputViewModel()
        {
            DisplayName = "Output";
        }

        public override PaneLocation PreferredLocation
        {
            get { return PaneLocation.Bottom; }
        }

        public string Text
        {
            get
            {
                // Each read returns a new string copy of the whole buffer.
                lock (_text)
                    return _text.ToString();
            }
        }

        public void AppendLine(string text)
        {
            lock (_text)
                _text.AppendLine(text);
            // Raised after the lock is released, so handlers never run while it is held.
            NotifyOfPropertyChange(() => Text);
        }

        public void Clear()
        {
            lock (_text)
                _text.Clear();
            NotifyOfPropertyChange(() => Text);
        }
    }
}
