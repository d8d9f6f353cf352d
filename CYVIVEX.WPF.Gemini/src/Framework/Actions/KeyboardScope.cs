namespace CYVIVEX.WPF.Gemini.Framework.Actions
{
    /// <summary>
    /// Where a keyboard shortcut is bound: Shell binds it on the main window, so it works whatever has
    /// the focus.
    /// </summary>
    public enum KeyboardScope
    {
        Shell
    }
}
