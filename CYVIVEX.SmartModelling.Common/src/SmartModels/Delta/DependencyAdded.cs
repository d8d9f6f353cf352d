namespace CYVIVEX.SmartModelling.Common.SmartModels.Delta
{
    /// <summary>
    /// A model was added to one of this model's lists or links.
    /// </summary>
    public sealed class DependencyAdded : ISpecificChange
    {
        public static readonly DependencyAdded Instance = new DependencyAdded();

        private DependencyAdded()
        {
        }
    }
}
