namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// POI group that is a building (its children are the building levels).
    /// </summary>
    public interface IBuildingClassification : IPOIGroupClassification, IClassification
    {
    }
}
