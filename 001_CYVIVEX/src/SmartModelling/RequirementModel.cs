namespace CYVIVEX.SmartModelling
{
    /// <summary>
    /// The model a requirement model analyser checks.
    /// </summary>
    public class RequirementModel
    {
    }
}
