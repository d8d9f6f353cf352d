/*
 * Declares the contract for a content item: identifiers, its meta definition, property lists
 * extended through AddPropertyValue, display strings, version, hierarchy and upload flags, and
 * deletion state. Only signatures are given here.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Abstract.Content
{
    public interface IContent
    {
        System.Guid UID { get; }
        System.Guid MetaUID { get; }
        IMetaDefinition MetaDefinition { get;  }

        List<IProperty> PropertyValues();

        List<IProperty> Properties { get; }
        List<IProperty> RawProperties { get; }
        
        void AddPropertyValue(IProperty property);

        string[] DisplayStrings { get; set; }
        int Version { get; }

        bool HasPropertyRelatedHierarchy { get; }

        bool UploadToServiceAllowed { get; }

        bool IsDeleted { get; set; }
    }
}
