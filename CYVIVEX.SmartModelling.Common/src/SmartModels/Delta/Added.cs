namespace CYVIVEX.SmartModelling.Common.SmartModels.Delta
{
    /// <summary>
    /// The model was added (to a graph, a list or the situation).
    /// </summary>
    public sealed class Added : ISpecificChange
    {
        public static readonly Added Instance = new Added();

        private Added()
        {
        }
    }
}
