namespace CYVIVEX.Data.DynamicLiveMode.Analysis.DTO
{
    /// <summary>
    /// Whether a model element is new or deleted compared with the stored model; neither flag set
    /// means it exists on both sides.
    /// </summary>
    public class LifeCycleState
    {
        public bool IsNew { get; set; }

        public bool IsDeleted { get; set; }
    }
}
