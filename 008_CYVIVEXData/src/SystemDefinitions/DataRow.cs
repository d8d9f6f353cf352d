namespace CYVIVEX.Data.SystemDefinitions
{
    /// <summary>
    /// Values the system meta classes give the addressing mode (order) of a property on their
    /// relation: filter properties come first.
    /// </summary>
    internal static class DataRow
    {
        public const int ModeFilter = 0;
    }
}
