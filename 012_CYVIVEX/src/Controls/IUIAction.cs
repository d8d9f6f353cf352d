/*
 * Describes a UI action by ID, title and description, and tests, for an action key and its
 * parameters, whether the action applies and whether it is fulfilled.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Controls
{
    public interface IUIAction
    {
       string Description { get; }
       string Title { get; }

       Guid ID { get; }

       bool IsApplicable(UIActionKey key, IEnumerable<IUIActionParameter> parameters);
       bool IsFullfilled(UIActionKey key, IEnumerable<IUIActionParameter> parameters);       
    }

}
