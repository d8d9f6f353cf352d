namespace CYVIVEX.Kernel
{
    /// <summary>
    /// A view entry with its sort information, from which a context scope creates a content
    /// abstract.
    /// </summary>
    public class ViewSortInformation
    {
        public ViewSortInformation(IBaseClass contentObject, int groupID, int orderID)
        {
            ContentObject = contentObject;
            GroupID = groupID;
            OrderID = orderID;
        }

        /// <summary>
        /// The view entry
        /// </summary>
        public IBaseClass ContentObject { get; private set; }

        public int GroupID { get; private set; }

        public int OrderID { get; private set; }
    }
}
