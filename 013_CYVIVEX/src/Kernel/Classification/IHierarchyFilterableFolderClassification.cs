namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Folder that the hierarchy filter can hide when none of its children is shown.
    /// </summary>
    public interface IHierarchyFilterableFolderClassification : IClassification
    {
    }
}
