namespace CYVIVEX.Data.SystemDefinitions
{
    /// <summary>
    /// How far a classification property is kept apart between collectors; passed in the last
    /// (order) argument when the property is created: shared is the default 0 the other entries
    /// pass, collector wide the next value.
    /// </summary>
    internal static class Autonomity
    {
        public const int Shared = 0;
        public const int Collectorwide = 1;
    }
}
