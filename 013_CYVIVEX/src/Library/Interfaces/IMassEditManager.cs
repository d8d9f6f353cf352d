/*
 * Decides whether a property can be edited and which editable property ids a set of lockable items
 * share.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Library.Interfaces
{
    public interface IMassEditManager
    {
        bool IsEditable(IProperty p);

        IList<Guid> GetCommonEditablePropertyIds(IList<ILockable> lockables);
    }
}
