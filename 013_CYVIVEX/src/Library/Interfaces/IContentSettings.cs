/*
 * Declares content settings extending ISettingsBase. They hold mode flags, an int priority
 * threshold, an update expiry in seconds, and double portions and widths that divide child,
 * details and document page layouts and child areas between properties, children and documents.
 */
namespace CYVIVEX.Library.Interfaces
{
    public interface IContentSettings : ISettingsBase
    {
        int PriorityThreshold { get; set; }
        bool DocumentInternalMode { get; set; }

        bool EnableSyncLogging { get; set; }

        bool SingleSearchResultMode { get; set; }
        bool GeoDistanceSorting { get; set; }

        bool NextLevelClassificationPreload { get; set; }

        double ChildPagePropertyPortion { get; set; }
        double ChildPageChildrenPortion { get; set; }
        double DocumentPagePropertyWidth { get; set; }

        double DetailsPagePropertyPortion { get; set; }
        double DetailsPageChildrenPortion { get; set; }

        bool AutoSaveMode { get; set; }

        double ChildAreaChildrenPortion { get; set; }
        double ChildAreaDocumentsPortion { get; set; }

        int UpdateExpirySeconds { get; set; }
    }
}
