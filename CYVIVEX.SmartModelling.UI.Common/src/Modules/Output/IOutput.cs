namespace CYVIVEX.SmartModelling.UI.Common.Modules.Output
{
    /// <summary>
    /// The output panel the studio writes its messages to.
    /// </summary>
    public interface IOutput
    {
        void AppendLine(string text);
    }
}
