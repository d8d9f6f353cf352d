using System;

namespace CYVIVEX.Library.Enum
{
    public sealed class ToastLaunchModePrefix
    {
        /// <summary>
        /// Navigates the user to the speified page, switching tabs if necessary.
        /// </summary>
        public const string APP_NAVIGATION = "CYVIVEX_APP_NAV|";
    }
}
