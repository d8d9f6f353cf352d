namespace CYVIVEX.Kernel
{
    /// <summary>
    /// A view entry with its sort information, from which a context scope creates a content
    /// abstract.
    /// </summary>
    public class ViewSortInformation
    {
    }
}
