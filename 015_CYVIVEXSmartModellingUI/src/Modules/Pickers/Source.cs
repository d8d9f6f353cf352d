namespace CYVIVEX.SmartModelling.UI.Modules.Pickers
{
    /// <summary>
    /// Origin of a picker item. Underlying values follow declaration order, starting at zero.
    /// </summary>
    public enum Source
    {
        CYVIVEX_ENVIRONMENT,
        PROJECT,
        CLIPBOARD,
        UNKNOWN
    }
}
