namespace CYVIVEX.SmartModelling.Common.SmartModels.Delta
{
    /// <summary>
    /// A model was taken out of one of this model's lists or links.
    /// </summary>
    public sealed class DependencyRemoved : ISpecificChange
    {
        public static readonly DependencyRemoved Instance = new DependencyRemoved();

        private DependencyRemoved()
        {
        }
    }
}
