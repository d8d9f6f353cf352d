/*
 * Declares the contract for a meta definition: a UID, its meta properties, and lists of child
 * definition UIDs and classification UIDs. Each list grows through a Boolean-returning Add method.
 * Display string, image and deletion info are included.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Abstract.Content
{
    public interface IMetaDefinition
    {
        Guid UID { get; }

        List<IMetaProperty> MetaProperties { get; }
        string DisplayString { get; set; }

        bool AddMetaProperty(IMetaProperty mProperty);

        byte[] Image { get; set; }

        List<Guid> ChildMetaDefinitions { get; }

        bool AddChildDefinition(Guid childMetaUID);

        List<Guid> Classifications { get; }

        bool AddClassification(Guid classification);

        bool DeletionAllowed { get; }
        int DeleteInfo { get; set; }
    }
}
