namespace CYVIVEX.SmartModelling.Common.SmartModels.Delta
{
    /// <summary>
    /// A plain value of the model (name, description, a flag) was set.
    /// </summary>
    public sealed class PropertyValueSet : ISpecificChange
    {
        public static readonly PropertyValueSet Instance = new PropertyValueSet();

        private PropertyValueSet()
        {
        }
    }
}
