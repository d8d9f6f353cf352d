namespace CYVIVEX.SmartModelling
{
    /// <summary>
    /// Visibility is typed as object, so callers have to check the runtime type before reading the
    /// hidden, detail or overview code.
    /// </summary>
    public interface IMetaPropertyRelation : IRelationModel
    {
        /// <summary>
        /// Visibility for the public extern
        /// 0 = hidden
        /// 1 = detail
        /// 2 = overview
        /// </summary>
        object Visibility { get; }

        /// <summary>
        /// Order ID can be used for sorting the meta-properties
        /// </summary>
        int OrderId { get; }

        /// <summary>
        /// GroupID can represent a group of meta-properties
        /// </summary>
        int GroupId { get; }
    }
}
