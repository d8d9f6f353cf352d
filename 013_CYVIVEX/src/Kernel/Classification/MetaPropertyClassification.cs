/*
 * Classifies single properties by Guid: a meta property belongs when its Classifications list
 * contains ClassificationUID, and a property fulfils it through its MetaProperty. A null property,
 * meta property or list gives false.
 */
using System.Linq;
using CYVIVEX.Abstract.Content;
using System;

namespace CYVIVEX.Kernel.Classification
{
	public abstract class MetaPropertyClassification : IMetaPropertyClassification
	{
        public abstract Guid ClassificationUID {
            get;
        }

        public bool DefinedBy(IMetaProperty metaProperty)
        {
            return metaProperty != null && metaProperty.Classifications != null && metaProperty.Classifications.Contains(ClassificationUID);
        }

        public bool FullfilledBy(IProperty property)
        {
            return property != null && property.MetaProperty != null && this.DefinedBy(property.MetaProperty);
        }
    }
}
