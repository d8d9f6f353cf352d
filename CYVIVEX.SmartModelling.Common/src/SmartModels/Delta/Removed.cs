namespace CYVIVEX.SmartModelling.Common.SmartModels.Delta
{
    /// <summary>
    /// The model was removed.
    /// </summary>
    public sealed class Removed : ISpecificChange
    {
        public static readonly Removed Instance = new Removed();

        private Removed()
        {
        }
    }
}
