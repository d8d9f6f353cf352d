using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.WebClient.Models
{
    /// <summary>
    /// The visible properties of one owner for showing and editing; the edit form posts the owner's keys and flags back
    /// with ID and Value of each edit model.
    /// </summary>
    public class CYVIVEXPropertyListViewModel : IUBIKPropertyListViewModel
    {
        public IWinXContent Owner { get; set; }

        public Guid? OwnerUID { get; set; }

        public Guid? OwnerParentUid { get; set; }

        public int Version { get; set; }

        /// <summary>
        /// The owner is new and exists only in this session until it is saved.
        /// </summary>
        public bool IsTemporaryOwner { get; set; }

        public bool IsEditedTask { get; set; }

        public bool OwnerIsQuery { get; set; }

        public bool OwnerIsFileDocument { get; set; }

        public IList<CYVIVEXPropertyViewModel> EditModels { get; set; } = new List<CYVIVEXPropertyViewModel>();

        public IEnumerable<CYVIVEXPropertyViewModel> EditModelsWriteable
        {
            get { return EditModels.Where(e => e.IsWriteable); }
        }

        public IList<NavigationInfo> NavigationRouteItems { get; set; } = new List<NavigationInfo>();
    }
}
