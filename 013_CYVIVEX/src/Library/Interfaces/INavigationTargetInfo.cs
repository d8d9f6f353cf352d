/*
 * Pairs the UID of a target content with the prefix and suffix used to reach it.
 */
using System;

namespace CYVIVEX.Library.Interfaces
{
    public interface INavigationTargetInfo
    {
        string Prefix { get; set; }
        string Suffix { get; set; }
        Guid TargetUid { get; set; }
    }
}
