/*
 * Classifies offline query objects, routes their processing to a single
 * QueryClassificationProcessor, and indexes each registered query by the meta class ids it
 * targets. RegisterInstance reads the METACLASS_IDS list and files the query's UID under each
 * non-null id. GetQueriesByTargetTypes later unions those entries for a set of meta definitions,
 * and Reset empties the index together with the base state.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Classification
{
    public class OfflineQueryClassification : CollectableClassification, IOfflineQueryClassification
    {
        public static Guid GUID = new Guid("9D2B3F72-8638-4ADA-B53D-02C06CC3BF2E");
        public static string METACLASS_IDS_NAME = "METACLASS_IDS";

        public OfflineQueryClassification(string sessionId) : base(sessionId)
        {
        }

        /// <summary>
        /// Returns a query classification processor for the given content instead of the original classification processors.
        /// </summary>
        public override IEnumerable<IClassificationProcessor> GetProcessors(IWinXContent content)
        {
            QueryClassificationProcessor qcp = new QueryClassificationProcessor(content, this);
            if (qcp != null)
            {
                //override the classificationprocessors for this object with only this one instance
                return new IClassificationProcessor[] { qcp };
            }
            return base.GetProcessors(content);
        }

        public override Guid ClassificationUID
            => GUID;

        protected override IEnumerable<string> PropertiesToPreload
        {
            get
            {
                return new string[] { METACLASS_IDS_NAME };
            }
        }

        /// <summary>
        /// Hands back the property's IndexValues list as is, which may be null or hold null
        /// entries. When the property is missing, metaClassIds stays null and false is returned.
        /// </summary>
        public bool TryGetMetaClassIds(IContent content, out IList<Guid?> metaClassIds)
        {
            metaClassIds = null;
            IProperty<Guid?> prop = null;
            if (TryGetProperty(content, METACLASS_IDS_NAME, out prop))
            {
                metaClassIds = prop.IndexValues;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Maps a targeted meta class id to the UIDs of the query instances that target it.
        /// </summary>
        private Dictionary<Guid, ISet<Guid>> targetTypeToQueryIds = new Dictionary<Guid, ISet<Guid>>();

        public override void Reset()
        {
            base.Reset();
            targetTypeToQueryIds.Clear();
        }

        public override void RegisterInstance(IWinXContent instance)
        {
            base.RegisterInstance(instance);
            IList<Guid?> metaClassIds = null;
            // Queries without the property, with a null list, or with only null entries are not
            // indexed. A query listing two meta class ids is filed under both.
            if (instance != null && TryGetMetaClassIds(instance, out metaClassIds) && metaClassIds != null)
            {
                foreach (Guid? metaClassID in metaClassIds)
                {
                    if (metaClassID.HasValue)
                    {
                        RegisterInstance(targetTypeToQueryIds, instance.UID, metaClassID.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new set, empty for a null or empty input. Null definitions are skipped, and a
        /// query targeting several of the given types appears only once because the set drops
        /// duplicates.
        /// </summary>
        public ISet<Guid> GetQueriesByTargetTypes(IEnumerable<IMetaDefinition> metaDefs)
        {
            HashSet<Guid> queriesConcerned = new HashSet<Guid>();
            if (metaDefs != null)
            {
                foreach (IMetaDefinition metaDef in metaDefs)
                {
                    if (metaDef != null)
                    {
                        queriesConcerned.UnionWith(GetInstancesWithValue(targetTypeToQueryIds, metaDef.UID));
                    }
                }
            }
            return queriesConcerned;
        }
    }
}
