using System;

namespace CYVIVEX.WebClient.Models
{
    /// <summary>
    /// The dynamic page: one level of the content tree (ContentList) with the owner's properties editable on the same
    /// page. Built from a content list model, whose owner and route it takes over.
    /// </summary>
    public class CYVIVEXDynamicContentListViewModel : CYVIVEXPropertyListViewModel
    {
        public CYVIVEXDynamicContentListViewModel() : this(new CYVIVEXContentListViewModel())
        {
        }

        public CYVIVEXDynamicContentListViewModel(CYVIVEXContentListViewModel contentList)
        {
            ContentList = contentList ?? new CYVIVEXContentListViewModel();
            Owner = ContentList.Owner;
            OwnerUID = ContentList.OwnerUID;
            OwnerIsQuery = ContentList.OwnerIsQuery;
            NavigationRouteItems = ContentList.NavigationRouteItems;
        }

        public CYVIVEXContentListViewModel ContentList { get; set; }

        /// <summary>
        /// The owner as a content item (its task state, status colour and so on).
        /// </summary>
        public CYVIVEXContentViewModel OwnerModel { get; set; }

        public void CacheContentImageData(Guid imageKey, byte[] imageData, Guid? contentUID = null, bool replaceExisting = false)
        {
            ContentList.CacheContentImageData(imageKey, imageData, contentUID, replaceExisting);
        }

        public void SetDescriptionCache(Guid uid, string description)
        {
            ContentList.SetDescriptionCache(uid, description);
        }

        public static explicit operator CYVIVEXDynamicContentListViewModel(CYVIVEXContentListViewModel contentList)
        {
            return new CYVIVEXDynamicContentListViewModel(contentList);
        }
    }
}
