/*
 * Storage for content kept apart from the provider: adds untyped objects under a parent and meta
 * id, and lists child content. ContentChanged reuses ContentCreatedHandler.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface IExternalContentStorage
    {
        event ContentCreatedHandler ContentCreated;
        event ContentCreatedHandler ContentChanged;

        void AddAnonymousObjects(Guid parent, Guid metaID, IList<object> objectList);
        List<IWinXContent> GetChildContentObjects(Guid parentUID);
    }
}
