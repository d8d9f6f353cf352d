using CYVIVEX.WPF.Gemini.Framework;

namespace CYVIVEX.WPF.Gemini.Modules.Toolbox
{
    /// <summary>
    /// The tool panel listing the items the active document takes by drag and drop.
    /// </summary>
    public interface IToolbox : ITool
    {
    }
}
