namespace CYVIVEX.WorkflowBase
{
    /// <summary>
    /// Marks the CYVIVEX toolbox activities; CYVIVEXActivities.ActivityList lists the types that
    /// implement it.
    /// </summary>
    public interface IUBIKActivity
    {
    }

}
