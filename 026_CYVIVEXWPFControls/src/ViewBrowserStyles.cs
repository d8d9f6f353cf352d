namespace CYVIVEX.WPF.Controls
{
    /// <summary>
    /// How the view browser expands a node: every child of an object directly, or the view's
    /// folders (virtual view items) between an object and its children. The browser toggles
    /// through the values in order, starting at 0.
    /// </summary>
    public enum ViewBrowserStyles
    {
        ViewBrowseAllChildren = 0,
        ViewBrowseFolders = 1
    }
}
