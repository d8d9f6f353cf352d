/*
 * Navigation contract whose targets can be content objects, navigation entries, Guids or launch
 * URIs. Start receives the platform navigation service as an untyped object, and Stop, Running and
 * NavigationIsPending report its state.
 */
using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Enum;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface INavigationManager
    {
        void NavigateTo<T>(IWinXContent content);
        void NavigateTo(INavigationContent content);
        void Navigate<T>(object content = null);

        void NavigateToGuid(Guid uid);
        /// <summary>
        /// The Guid overloads differ only in the preferDetailsPage flag, which NavigateToContent
        /// makes optional with a default of false.
        /// </summary>
        void NavigateToGuid(Guid uid, bool preferDetailsPage);

        void NavigateToContent(IWinXContent content, bool preferDetailsPage = false);

        /// <summary>
        /// persistUri defaults to false.
        /// </summary>
        void NavigateToUri(ILaunchUri uri, bool persistUri = false);

        void Start(object navService);
        void Stop();

        bool NavigationIsPending { get; }

        bool Running { get; }
    }
}
