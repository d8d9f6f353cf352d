/*
 * How a property's value is to be read: a single value, membership in a set, or a bound or range,
 * with alias names for each.
 */
namespace CYVIVEX.Abstract.Content
{
    public enum ValueDefinition
    {
        /// <summary>
        /// Default and SingleValue share 0, so the two names compare equal.
        /// </summary>
        Default = 0,
        SingleValue = 0,

        CollectionIn = 16,

        /// <summary>
        /// Bound kinds occupy 32 to 35 and ranges 36 and 37, all above the set code 16.
        /// </summary>
        InclusiveGreater = 32,
        ExclusiveGreater = 33,
        InclusiveLess = 34,
        ExclusiveLess = 35,
        InclusiveBetween = 36,
        ExclusiveBetween = 37,

        // Names of the client library (013) for the same definitions.
        Simple = SingleValue,
        Set = CollectionIn,
        RangeGE = InclusiveGreater,
        RangeGT = ExclusiveGreater,
        RangeLE = InclusiveLess,
        RangeLT = ExclusiveLess,
        Range = InclusiveBetween,
        RangeOpen = ExclusiveBetween,

        // Names the classification part (017) uses for the same definitions.
        OwnValue = SingleValue,
        OwnValueIsInIndexList = CollectionIn,
        OwnValueIsGreaterInclusive = InclusiveGreater,
        OwnValueIsGreaterExclusive = ExclusiveGreater,
        OwnValueIsSmallerInclusive = InclusiveLess,
        OwnValueIsSmallerExclusive = ExclusiveLess,
        LeftValueIsInclusive = InclusiveBetween,
        LeftValueIsExclusive = ExclusiveBetween
    }
}
