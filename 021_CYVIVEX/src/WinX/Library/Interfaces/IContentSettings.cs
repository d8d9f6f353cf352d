/*
 * Declares the content settings: a priority threshold and switches for document-internal, child
 * preview, sync logging, single search result, geo distance sorting and auto save. It also holds
 * the share of each page given to properties, children and documents.
 */
namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface IContentSettings : ISettingsBase
    {
        int PriorityThreshold { get; set; }
        bool DocumentInternalMode { get; set; }
        bool PreviewChildrenMode { get; set; }
        bool EnableSyncLogging { get; set; }
        bool SingleSearchResultMode { get; set; }
        bool GeoDistanceSorting { get; set; }

        
        /// <summary>
        /// Each portion is a double; the child page and the details page each have a property
        /// portion and a children portion.
        /// </summary>
        double ChildPagePropertyPortion { get; set; }
        double ChildPageChildrenPortion { get; set; }
        double DetailsPagePropertyPortion { get; set; }
        double DetailsPageChildrenPortion { get; set; }
        bool AutoSaveMode { get; set; }

        //for Child-View (Infrastructure-/Root-Page)
        double ChildAreaChildrenPortion { get; set; }
        double ChildAreaDocumentsPortion { get; set; }
    }
}
