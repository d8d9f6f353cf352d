using CYVIVEX.WinX.Library.Enum;

namespace CYVIVEX.WinX.DataProvider
{
    /// <summary>
    /// Which stored objects a query of the local content database selects.
    /// </summary>
    public enum SequenceSelection
    {
        All,
        AllWithRelationData
    }

    /// <summary>
    /// Named subsets of the stored objects a query can ask for in place of a load level.
    /// </summary>
    public enum Subset
    {
        ClassificationBase
    }

    /// <summary>
    /// A query of the local content database: the selection, the kind of content and the load level (or subset) of the
    /// objects it returns.
    /// </summary>
    public class DataQuery
    {
        public SequenceSelection Selection { get; private set; }

        public ContentType ContentType { get; private set; }

        public int Level { get; private set; }

        public static DataQuery GetQuery(SequenceSelection selection, ContentType contentType, int level)
        {
            return new DataQuery() { Selection = selection, ContentType = contentType, Level = level };
        }
    }
}
