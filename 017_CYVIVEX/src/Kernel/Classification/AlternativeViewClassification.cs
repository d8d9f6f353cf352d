/*
 * Marks content as an alternative view of another content item by storing the parent's UID in the
 * PARENT_ID property, and finds the alternative views of a given parent. TryGetParentUid reads
 * that stored UID. GetAlternativeViewChildren calls it for every UID returned by Instances(),
 * after resolving each UID through the data provider. The search scans all instances, so its cost
 * grows with the number of instances rather than with the parent's own data.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Wird benötigt, damit Content mehrere Ansichten haben können
    /// Die Fälle sollten eigentlich nicht so häufig sein
    /// </summary>
    public class AlternativeViewClassification : CollectableClassification, IAlternativeViewClassification
    {
        public static Guid GUID = new Guid("00004032-312F-4DF8-AD2D-789E34EC3D72");

        public static string ALTERNATIVE_PARENT_UID = "PARENT_ID";

        private string sessionId;

        public AlternativeViewClassification(string sessionId) : base(sessionId)
        {
        }
        public override Guid ClassificationUID
        {
            get
            {
                return GUID;
            }
        }

        /// <summary>
        /// Only the parent-UID property is listed for preloading, because it is the one value this
        /// class reads for each instance during the child search.
        /// </summary>
        protected override IEnumerable<string> PropertiesToPreload
        {
            get
            {
                return new string[] { ALTERNATIVE_PARENT_UID };
            }
        }

        /// <summary>
        /// Returns false and leaves parentUid as Guid.Empty when the property is missing or holds
        /// null; only a stored non-null Guid yields true.
        /// </summary>
        public bool TryGetParentUid(IContent content, out Guid parentUid)
        {
            Guid? test;
            parentUid = Guid.Empty;
            if (TryGetValue(content, out test, ALTERNATIVE_PARENT_UID) && test != null)
            {
                parentUid = test.Value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sucht alternativ child
        /// </summary>
        public virtual IList<IWinXContent> GetAlternativeViewChildren(IContent parent)
        {
            // Each call builds a fresh list, so an empty list, never null, comes back when no
            // instance matches.
            IList<IWinXContent> result = new List<IWinXContent>();
            
            foreach (var uid in Instances())
            {
                // A UID that no longer resolves to a content object is skipped and does not stop
                // the search.
                var contentobject = DataProvider.GetContentObject(uid);
                if (contentobject != null)
                {
                    Guid parentId;
                    // A child matches when its stored parent UID equals the parent's UID;
                    // instances without a parent value are left out.
                    if (this.TryGetParentUid(contentobject, out parentId) && parentId == parent.UID)
                    {
                        result.Add(contentobject);
                    }
                }
            }

            return result;

        }
    }
}
