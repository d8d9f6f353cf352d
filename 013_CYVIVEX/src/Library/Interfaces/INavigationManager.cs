using System;

namespace CYVIVEX.Library.Interfaces
{
    /// <summary>
    /// Central point for page navigation; Start must be given a navigation service before the
    /// Navigate methods are called.
    /// </summary>
    public interface INavigationManager
    {
        /// <summary>
        /// handle navi that definitivly should go back to the welcome page (i.e. login loss)
        /// </summary>
        void NavigateToHomePage();
        /// <summary>
        /// Callers pass hasUnsavedChanges so the implementation can react before leaving a page
        /// with pending edits; a null target means the previous page.
        /// </summary>
        void NavigateBack(bool hasUnsavedChanges, INavigationContent target = null);
        void NavigateTo<T>(IWinXContent content);
        void NavigateTo(INavigationContent content);
        void Navigate<T>(object content = null);
        /// <summary>
        /// The optional target info carries the Prefix and Suffix for a content Uid that is not in
        /// the navigation tree yet.
        /// </summary>
        void NavigateToGuid(Guid uid, bool preferDetails = false, INavigationTargetInfo nti = null);
        void NavigateToContent(IWinXContent content, bool preferDetails = false);
        /// <summary>
        /// With persistUri set, the launch uri is kept beyond this navigation call.
        /// </summary>
        void NavigateToUri(ILaunchUri uri, bool persistUri = false);
        void Start(object navService);
        void Stop();
        bool NavigationIsPending { get; }
        bool Running { get; }

        /// <summary>
        /// Returned as object so this portable contract does not depend on a platform navigation
        /// type.
        /// </summary>
        object GetNavigationService();

        /// <summary>
        /// Nur wenn root noch nicht vorhanden
        /// </summary>
        /// <param name="navigationTargetInfo"></param>
        void SetNavigationInfo(INavigationTargetInfo navigationTargetInfo);
        /// <summary>
        /// Returns the info stored for this content Uid by SetNavigationInfo.
        /// </summary>
        INavigationTargetInfo FetchNavigationInfo(Guid contentUid);
        
        // for debug only
        void RefreshPage();
    }
}
