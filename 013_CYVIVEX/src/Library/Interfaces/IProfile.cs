/*
 * Describes a user profile: name, description, project, customizing and favourite state, flags for
 * hidden settings, multi-user, expert mode and automatic branch sync, the last used date, and one
 * settings object each for connection, location, video, content, scanning, AR, map, session and
 * push. The settings objects have getters only, so callers change their members and cannot swap
 * the objects.
 */
using System;
using CYVIVEX.SyncHandler.Enum;

namespace CYVIVEX.Library.Interfaces
{
    public interface IProfile
    {
        string Description { get; set; }
        bool IsFavorite { get; set; }
        string Name { get; set; }
        string Project { get; set; }
        string Customizing { get; set; }

        void Save();

        bool ShowHiddenSettings { get; set; }
        bool MultiUserMode { get; set; }
        bool AutoBranchSync { get; set; }
        double AutoBranchSyncPeriod { get; set; }
        
        int BranchDownloadSubLevels { get; set; }
        bool ExpertMode { get; set; }

        IConnectionSettings ConnectionSettings { get; }
        
        ILocationSettings LocationSettings { get; }

        IVideoSettings VideoSettings { get; }

        IContentSettings ContentSettings { get; }

        IScanSettings ScanSettings { get; }

        IARSettings ARSettings { get; }

        IMapSettings MapSettings { get; }

        ISessionSettings SessionSettings { get; }

        IPushClientSettings PushClientSettings { get; }

        DateTime LastUsedDate { get; set; }
    }

    /// <summary>
    /// Minimal read-only view of a profile that exposes only its name.
    /// </summary>
    public interface IProfileItem
    {
        string Name { get; }
    }
}
