/*
 * Base class for a classification whose id comes from the subclass. A meta property is defined by
 * it when its Classifications list contains that id, and a property fulfils it through its
 * MetaProperty. Any null along the way gives false.
 */
using System;
using System.Linq;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public abstract class MetaPropertyClassification : IMetaPropertyClassification
    {
        public abstract Guid ClassificationUID { get; }

        public bool DefinedBy(IMetaProperty metaProperty)
        {
            if (metaProperty != null && metaProperty.Classifications != null)
            {
                return metaProperty.Classifications.Contains(ClassificationUID);
            }
            return false;
        }

        public bool FullfilledBy(IProperty property)
        {
            if (property != null && property.MetaProperty != null)
            {
                return DefinedBy(property.MetaProperty);
            }
            return false;
        }
    }
}
