/*
 * A named profile with description, default flag, project, master database name and mode flags, a
 * Save call, and read-only access to its connection, location, video, content, scan, AR, map and
 * session settings.
 */
using System;
using CYVIVEX.Kernel.Scanning.Marker;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface IProfile
    {
        String Description { get; set; }
        Boolean IsDefault { get; set; }
        String Name { get; set; }
        String Project { get; set; }

        void Save();

        bool ShowHiddenSettings { get; set; }
        bool MultiUserMode { get; set; }
        bool AutoBranchSync { get; set; }

        string MasterDatabaseName { get; set; }

        /// <summary>
        /// These settings groups have getters only, so they are changed through their own members
        /// rather than replaced.
        /// </summary>
        IConnectionSettings ConnectionSettings { get; }

        ILocationSettings LocationSettings { get; }

        IVideoSettings VideoSettings { get; }

        IContentSettings ContentSettings { get; }

        IScanSettings ScanSettings { get; }

        IARSettings ARSettings { get; }

        IMapSettings MapSettings { get; }
        ISessionSettings SessionSettings { get; }
    }
}
