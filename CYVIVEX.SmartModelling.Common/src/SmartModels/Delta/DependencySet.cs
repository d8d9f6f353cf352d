namespace CYVIVEX.SmartModelling.Common.SmartModels.Delta
{
    /// <summary>
    /// One of this model's links was set to another model.
    /// </summary>
    public sealed class DependencySet : ISpecificChange
    {
        public static readonly DependencySet Instance = new DependencySet();

        private DependencySet()
        {
        }
    }
}
