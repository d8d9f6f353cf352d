using CYVIVEX.WPF.Gemini.Framework.Services;

namespace CYVIVEX.WPF.Gemini.Framework
{
    /// <summary>
    /// A layout item shown as a tool panel at its preferred place.
    /// </summary>
    public interface ITool : ILayoutItem
    {
        PaneLocation PreferredLocation { get; }

        double PreferredWidth { get; }

        double PreferredHeight { get; }

        bool IsVisible { get; set; }
    }
}
