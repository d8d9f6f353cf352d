namespace CYVIVEX.Interface
{
    /// <summary>
    /// A key by which an external system identifies an object.
    /// </summary>
    public interface IExternalKey
    {
    }
}
