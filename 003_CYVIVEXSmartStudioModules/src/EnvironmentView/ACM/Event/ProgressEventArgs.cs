/*
 * Carries one progress report: a step count out of a total, plus a text. The constructor fixes the
 * values, and only subclasses can change them.
 */
namespace CYVIVEX.SmartStudio.Modules.EnvironmentView.ACM.Event
{
    public class ProgressEventArgs
    {
        public ProgressEventArgs(int progress, int total, string text)
        {
            Progress = progress;
            Total = total;
            Text = text;
        }

        public int Progress { get; protected set; }
        public int Total { get; protected set; }
        public string Text { get; protected set; }
    }
}
