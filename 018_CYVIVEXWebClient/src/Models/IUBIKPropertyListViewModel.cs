using System;
using System.Collections.Generic;

namespace CYVIVEX.WebClient.Models
{
    /// <summary>
    /// The property list of one owner as the edit and index pages get it.
    /// </summary>
    public interface IUBIKPropertyListViewModel
    {
        bool IsTemporaryOwner { get; set; }

        bool IsEditedTask { get; set; }

        bool OwnerIsQuery { get; set; }

        Guid? OwnerParentUid { get; set; }

        int Version { get; set; }

        IList<NavigationInfo> NavigationRouteItems { get; set; }
    }
}
