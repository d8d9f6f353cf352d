namespace CYVIVEX.Content.ACM
{
    /// <summary>
    /// A content abstract created by a context scope (implemented by the kernel's
    /// ScopedContentAbstract).
    /// </summary>
    public interface IScopedContentAbstract : IContentAbstract
    {
    }
}
