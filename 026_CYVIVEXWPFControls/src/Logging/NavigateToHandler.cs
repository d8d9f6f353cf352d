namespace CYVIVEX.WPF.Controls.Logging
{
    /// <summary>
    /// Handles a request to navigate to the object a log entry refers to.
    /// </summary>
    public delegate void NavigateToHandler(object sender, LogListEventArgs args);
}
