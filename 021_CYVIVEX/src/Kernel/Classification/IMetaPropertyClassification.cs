/*
 * Declares two tests: whether a meta property defines this classification and whether a property
 * fulfils it.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IMetaPropertyClassification
    {
        bool DefinedBy(IMetaProperty metaProperty);
        bool FullfilledBy(IProperty property);
    }
}
