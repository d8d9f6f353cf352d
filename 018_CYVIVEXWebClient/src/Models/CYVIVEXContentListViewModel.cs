using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.WebClient.Models
{
    /// <summary>
    /// One level of the content tree: the owner with its visible properties, its children and documents, what may be
    /// created below it, and the route to it.
    /// </summary>
    public class CYVIVEXContentListViewModel : ContentImageCache
    {
        private readonly Dictionary<Guid, string> m_descriptions = new Dictionary<Guid, string>();

        public IWinXContent Owner { get; set; }

        public Guid? OwnerUID { get; set; }

        public bool OwnerIsQuery { get; set; }

        public bool OwnerIsThumbnailedFileDocument { get; set; }

        public UserRights? OwnerRights { get; set; }

        public bool DeletionAllowed { get; set; }

        /// <summary>
        /// The meta definition (UID as text) chosen for a new child.
        /// </summary>
        public string NewChildMetaDefinition { get; set; }

        public IList<CYVIVEXContentViewModel> ContentItems { get; set; } = new List<CYVIVEXContentViewModel>();

        public IList<CYVIVEXContentViewModel> FileDocuments { get; set; }

        /// <summary>
        /// The redlined copies of each file document, by the document's UID.
        /// </summary>
        public IDictionary<Guid, IList<CYVIVEXContentViewModel>> RedliningDocuments { get; set; }

        public IList<IMetaDefinition> PossibleChildMetaDefinitions { get; set; }

        public IList<IMetaDefinition> PossibleFileDocumentChildMetaDefinitions { get; set; }

        public IList<IProperty> VisibleProperties { get; set; }

        public IList<CYVIVEXPropertyViewModel> HighPriorityProperties { get; set; }

        /// <summary>
        /// The meta properties shown as columns of the child list.
        /// </summary>
        public IList<IMetaProperty> ChildPriorityMetaProperties { get; set; }

        public Guid? SortCriterionMetaPropertyUID { get; set; }

        public ListSortDirection? PropertySortDirection { get; set; }

        /// <summary>
        /// From the root to the owner's parent.
        /// </summary>
        public IList<NavigationInfo> NavigationRouteItems { get; set; } = new List<NavigationInfo>();

        /// <summary>
        /// The owner's parent on the route; for an owner reached from the root list, a step back to it.
        /// </summary>
        public NavigationInfo NavigateBackItem
        {
            get { return NavigationRouteItems?.LastOrDefault() ?? new NavigationInfo(); }
        }

        public void SetDescriptionCache(Guid uid, string description)
        {
            m_descriptions[uid] = description;
        }

        public string GetDescription(Guid uid)
        {
            string description;
            return m_descriptions.TryGetValue(uid, out description) ? description : null;
        }
    }
}
