/*
 * Declares a source of content objects that accepts plain objects under a parent Guid and meta ID,
 * lists the children of a parent, and raises created and changed events.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Content;

namespace CYVIVEX.Library.Interfaces
{
    public interface IExternalContentStorage
    {
        event ContentCreatedHandler ContentCreated;
        event ContentChangedHandler ContentChanged;

        void AddAnonymousObjects(Guid parent, Guid metaID, IList<object> objectList);
        List<IWinXContent> GetChildContentObjects(Guid parentUID);
    }
}
