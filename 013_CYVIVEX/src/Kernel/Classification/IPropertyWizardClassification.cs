namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Content whose properties are edited in a wizard.
    /// </summary>
    public interface IPropertyWizardClassification : IClassification
    {
    }
}
