/*
 * Collects, for every local root object that has been synced offline, the combinations of values
 * that its content tree holds for the properties a preset names, and merges them into one
 * HierarchyFilterData. Run handles one root at a time. It reuses a per-root cache stored under the
 * object's UID when that cache is newer than the last offline sync, and rebuilds it otherwise.
 * GetFilterableValues walks each tree depth first through GetNextLocalLevel, which reads only
 * children already held locally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Extensions;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Kernel.Utils;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Utility.HierarchyFiltering.Settings;

namespace CYVIVEX.Utility.HierarchyFiltering
{
    public class HierarchyFilterDataPreparation
    {
        public HierarchyFilterData Run(HierarchyFilterPreset preset)
        {
            // A null preset yields null rather than empty data, so callers must handle both
            // results.
            if (preset != null)
            {
                HierarchyFilterData data = new HierarchyFilterData();
                // Roots that were never synced offline, and null entries, are skipped, because the
                // cache check below compares against LastOfflineSync.
                foreach (IWinXContent obj in Kernel.Kernel.DataProvider.GetLocalRootObjects().Where(r => r?.LastOfflineSync != null))
                {
                    HierarchyFilterData stored = HierarchyFilterData.LoadFrom(obj.UID.ToString());
                    // The stored lines are reused only if the cache was created after the last
                    // sync; otherwise the lines are recomputed from the content tree.
                    if (stored != null && stored.CreationTime.IsLaterThan(obj.LastOfflineSync))
                    {
                        data.Lines.UnionWith(stored.Lines);
                    }
                    else
                    {
                        HierarchyFilterData single = new HierarchyFilterData();
                        // Each list in the result holds one value per preset setting, in the order
                        // of preset.Settings.
                        var values = GetFilterableValues(preset.Settings.Select(s => s.PropertyName), obj);

                        foreach (List<string> list in values.EmptyIfNull())
                        {
                            single.Lines.Add(new HierarchyFilterDataLine() { Items = list });
                        }

                        // A root whose tree yields no lines gets no cache saved, so it is
                        // recomputed on every run.
                        if (!single.Lines.IsNullOrEmpty())
                        {
                            single.CreationTime = DateTime.Now;
                            single.Save(obj.UID.ToString().ToLower());

                            data.Lines.UnionWith(single.Lines);
                        }
                    }
                }
                return data;
            }

            return null;
        }

        /// <summary>
        /// Returns an empty list for content without child UIDs, which ends the recursion in
        /// GetFilterableValues at leaf nodes.
        /// </summary>
        private IList<IWinXContent> GetNextLocalLevel(IWinXContent content)
        {
            if (content.ChildUIDs != null && content.ChildUIDs.Count > 0)
            {
                return Kernel.Kernel.DataProvider.GetLocalContentObjects(content.ChildUIDs);
            }

            return new List<IWinXContent>();
        }

        /// <summary>
        /// Builds this node's list of values and then unions in the lists of all its locally held
        /// descendants.
        /// </summary>
        protected HashSet<List<string>> GetFilterableValues(IEnumerable<string> propIds, IWinXContent content)
        {
            HashSet<List<string>> sets = new HashSet<List<string>>();
            List<string> set = new List<string>();
            bool has = false;

            foreach (var propId in propIds)
            {
                var prop = content.Properties.FirstOrDefault(p => p.ID == propId);
                // A property counts only when it is present in Properties and
                // BaseClassification.TryGetProperty also resolves it; prop then holds the instance
                // that TryGetProperty returned.
                if (prop != null && BaseClassification.TryGetProperty(content, propId, out prop))
                {
                    has = true;
                    if (prop is IProperty<string>)
                    {
                        set.Add((prop as IProperty<string>).Value);
                    }
                    else if (prop is IProperty<int?>)
                    {
                        // A null int?, double? or bool? value becomes an empty string here,
                        // whereas a missing property adds null.
                        set.Add((prop as IProperty<int?>).Value.ToString());
                    }
                    else if (prop is IProperty<double?>)
                    {
                        set.Add((prop as IProperty<double?>).Value.ToString());
                    }
                    else if (prop is IProperty<bool?>)
                    {
                        set.Add((prop as IProperty<bool?>).Value.ToString());
                    }
                }
                else
                {
                    // Adding null keeps each later value at the same position as its property ID
                    // in propIds.
                    set.Add(null);
                }
            }

            // A node where none of the properties is found contributes no list, but its children
            // are still visited.
            if (has)
            {
                sets.Add(set);
            }

            foreach (IWinXContent level in GetNextLocalLevel(content))
            {
                sets.UnionWith(GetFilterableValues(propIds, level));
            }

            return sets;
        }
    }
}
