namespace CYVIVEX.SmartModelling.Common.SmartModels.Delta
{
    /// <summary>
    /// The kind of a change to a smart model (added, removed, a dependency added, removed or set, a
    /// property value set). Each kind is a single shared instance (Instance); the kinds are told
    /// apart by type.
    /// </summary>
    public interface ISpecificChange
    {
    }
}
