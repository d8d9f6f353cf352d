using System;

namespace CYVIVEX.Kernel.Utility
{
    /// <summary>
    /// Singleton class which configures small changes in the ui
    /// </summary>
    public class UIConfiguration
    {
        private static object m_staticLock = new object();
        private static UIConfiguration instance = null;
        private UIConfiguration()
        {
            ShowNewClassBrowserType = true;
        }

        
        /// <summary>
        /// Gibt die Instanz der UI-Konfiguration zurück
        /// </summary>
        public static UIConfiguration GetInstance()
        {
            // Creation happens under the lock so only one instance is ever built.
            lock (m_staticLock)
            {
                if (instance == null)
                {
                    instance = new UIConfiguration();
                }
            }
            return instance;
        }

        /// <summary>
        /// indicates whether to show custom guid coulomns in the bulk editor
        /// </summary>
        public bool ShowCustomGuidColumnsInBulkEditor { get; set; }

        /// <summary>
        /// indicates whether to show meta properties sorted by order id 
        /// </summary>
        public bool SortMetaPropertiesByOrderID { get; set; }
        /// <summary>
        /// indicates whether to sort instance lists ascending by creation time stamp (false -> descending)
        /// </summary>
        public bool SortInstancesByCTSAscending { get; set; }
        /// <summary>
        /// indicates wheter the new class browser should show the type
        /// </summary>
        public bool ShowNewClassBrowserType { get; set; }

        /// <summary>
        /// indicates wheter the mds -> vte dropdown should be sorted alphabetical
        /// </summary>
        public bool SortVTEAlphabetical { get; set; }

        /// <summary>
        /// Returns a customized Displaystring to show content name and description in one
        /// </summary>
        /// <param name="obj"></param>
        public string GetUnifiedDisplaystring(BaseClass obj)
        {
            // A nameless object is shown as "? " plus its description, e.g. "? Pump". With an
            // empty description the result is just "?".
            if (string.IsNullOrWhiteSpace(obj.Name))
            {
                return ("? " + obj.Description).Trim();
            }
            return (obj.Name + " " + obj.Description).Trim();
        }
    }
}
