namespace CYVIVEX.WPF.Controls
{
    /// <summary>
    /// Handles a view browser event about the object in the event's arguments.
    /// </summary>
    public delegate void ViewBrowserEventHandler(object sender, ViewBrowserEventArgs e);
}
