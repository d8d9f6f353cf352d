namespace CYVIVEX.WPF.Gemini.Framework.Services
{
    /// <summary>
    /// Where the shell docks a tool panel.
    /// </summary>
    public enum PaneLocation
    {
        Left,
        Right,
        Bottom
    }
}
