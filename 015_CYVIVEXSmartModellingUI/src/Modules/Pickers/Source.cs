namespace CYVIVEX.SmartModelling.UI.Modules.Pickers
{
    /// <summary>
    /// Origin of a picker item. Underlying values follow declaration order, starting at zero.
    /// </summary>
    public enum Source
    {
        CYVIVEX_ENVIRONMENT,
        PROJECT,
        Project = PROJECT,
        CLIPBOARD,
        UNKNOWN,
        // Loaded in a worksheet only (not from the environment or the project).
        LOCAL,
        Document = LOCAL
    }
}
