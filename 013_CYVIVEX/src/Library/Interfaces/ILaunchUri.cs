using System;
using System.Collections.Generic;

namespace CYVIVEX.Library.Interfaces
{
    /// <summary>
    /// An app launch URI split into an action, action values and parameters.
    /// </summary>
    public interface ILaunchUri
    {
        /// <summary>
        /// Eg.: action
        /// </summary>
        string Action { get; }

        /// <summary>
        /// Eg.: parameters
        /// </summary>
        Dictionary<string, string> Parameters { get; }

        /// <summary>
        /// Gets the first Guid of action values or Guid.Empty, if none found.
        /// Eg.: action/guid1/guid2/guid3
        /// </summary>
        Guid GetActionContext();

        /// <summary>
        /// Gets the action values (without guids) if any.
        /// Eg.: action/directOpen
        /// </summary>
        List<object> GetActionValues();

        /// <summary>
        /// Gets the profile attached to the URI starting with a ~ indicating the destination profile.
        /// </summary>
        string GetProfile();
    }
}
