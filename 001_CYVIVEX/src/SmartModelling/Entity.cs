namespace CYVIVEX.SmartModelling
{
    public enum Entity
    {
        /// <summary>
        /// Being the first member, undefined is the default value when no relation kind has been
        /// set.
        /// </summary>
        undefined,
        /// <summary>
        /// 1:1 relation
        /// </summary>
        OneToOne,
        /// <summary>
        /// 1:n relation
        /// </summary>
        OneToMany,
        /// <summary>
        /// n:m relation
        /// </summary>
        ManyToMany
    }
}
