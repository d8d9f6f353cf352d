namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Content that carries binary files (documents, customizing assemblies).
    /// </summary>
    public interface IBinariesContainer
    {
    }
}
