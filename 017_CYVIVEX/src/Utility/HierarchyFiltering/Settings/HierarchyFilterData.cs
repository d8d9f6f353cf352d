/*
 * Holds a set of filter data lines with an optional creation time and keeps them as XML in local
 * storage, under the current project's "Databases" folder, with the ".hfdata" extension. LoadFrom
 * reads and deserializes such a file, Merge combines two instances, and Save writes one back.
 * Every storage call blocks on its asynchronous result through TaskUtils.RunSync.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Extensions;
using CYVIVEX.Kernel;
using CYVIVEX.Library.Classes.Utils;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Utility.Utils;

namespace CYVIVEX.Utility.HierarchyFiltering.Settings
{
    public class HierarchyFilterData
    {
        public HierarchyFilterData()
        {
            Lines = new HashSet<HierarchyFilterDataLine>();
        }

        public DateTime? CreationTime { get; set; }

        public HashSet<HierarchyFilterDataLine> Lines { get; set; }

        private static readonly string FILEEXT_DATA = ".hfdata";

        /// <summary>
        /// The folder is built from "Databases" and the current profile's Project. That part is
        /// null when there are no settings or no current profile.
        /// </summary>
        private static string GetDBDirectoryPath()
        {
            return Kernel.Kernel.LocalStorage.CombinePath("Databases", Kernel.Kernel.ApplicationSettings?.CurrentProfile?.Project);
        }

        private static Uri GetUri(string name)
        {
            return new Uri(TaskUtils.RunSync(() => Kernel.Kernel.LocalStorage?.GetFileURI(name + FILEEXT_DATA, GetDBDirectoryPath())));
        }

        public static string LoadXMLFrom(string name)
        {
            return Kernel.Kernel.LocalStorage == null ? null : TaskUtils.RunSync(() => Kernel.Kernel.LocalStorage.RestoreText(GetUri(name)));
        }

        public static HierarchyFilterData LoadFrom(string name)
        {
            try
            {
                var xml = LoadXMLFrom(name);
                // A byte order mark (U+FEFF) or zero-width space (U+200B) at either end is
                // stripped before parsing. A missing storage gives null, and so does any exception
                // from reading or deserializing.
                return xml == null ? null : XMLHelper.Deserialize<HierarchyFilterData>(xml.Trim(new char[] { '\uFEFF', '\u200B' }));
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The creation time is replaced when IsEarlierThan reports mergeData's time as earlier
        /// than this one's.
        /// </summary>
        public void Merge(HierarchyFilterData mergeData)
        {
            if (mergeData.CreationTime.IsEarlierThan(CreationTime))
            {
                CreationTime = mergeData.CreationTime;
            }

            // HierarchyFilterDataLine does not override equality, so the union drops only lines
            // that are the same instance.
            Lines.UnionWith(mergeData.Lines);
        }

        public void Save(string name)
        {
            var hfDataXML = XMLHelper.Serialize(this);
            TaskUtils.RunSync(() => Kernel.Kernel.LocalStorage.Save(hfDataXML, name + FILEEXT_DATA, GetDBDirectoryPath()));
        }
    }
}
