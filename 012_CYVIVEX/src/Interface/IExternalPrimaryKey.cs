/*
 * An external key given as a name and its value.
 */
namespace CYVIVEX.Interface
{
    public interface IExternalPrimaryKey
        : IExternalKey
    {
        string Name { get;  }
        object Value { get; }
    }
}
