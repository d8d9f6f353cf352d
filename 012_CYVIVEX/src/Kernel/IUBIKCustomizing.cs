/*
 * Holds the customizing's version in public static fields: a full version string, its major, minor
 * and revision numbers, and a note.
 */
namespace CYVIVEX.Kernel
{
    /// <summary>
	/// Version information of the customizing.
	/// </summary>
    public class IUBIKCustomizing
    {
        public static string Version = "4.8.0.0";
        public static int VersionMajor = 4;
        public static int VersionMinor = 8;
        public static int VersionRevision = 0;
        public static string VersionComment = "Refactoring configuration repositories";
    }
}
