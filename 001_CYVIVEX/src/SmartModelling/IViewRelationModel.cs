namespace CYVIVEX.SmartModelling
{
    /// <summary>
    /// Entity states how many items the relation links on each side.
    /// </summary>
    public interface IViewRelationModel : IRelationModel
    {
        /// <summary>
        /// Entity of the current relation:
        /// OneToOne
        /// OneToMany
        /// ManyToMany
        /// </summary>
        Entity Entity { get; }
    }
}
