/*
 * Exposes the meta property that describes a value; IProperty extends this.
 */
namespace CYVIVEX.Abstract.Content
{
    public interface IPropertyValueAccessor
    {
        IMetaProperty MetaProperty { get; }
    }
}
