namespace CYVIVEX.SmartModelling.UI.Interfaces
{
    using CYVIVEX.WPF.Gemini.Framework;

    /// <summary>
    /// The studio's start page (database connections and projects), opened where a worksheet needs
    /// a project first.
    /// </summary>
    public interface IStartModule : IDocument
    {
    }
}
