/*
 * Tests whether a meta property defines, or a concrete property fulfils, this classification.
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
