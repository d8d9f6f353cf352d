namespace CYVIVEX.SmartStudio.Modules.EnvironmentView.ACM.Event
{
    /// <summary>
    /// Listeners of IMetaDefinitionsProvider.Progress get a ProgressEventArgs with the finished steps out of the total.
    /// </summary>
    public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);
}
