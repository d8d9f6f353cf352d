/*
 * Marks content as an alternative view of another object by storing the parent's identifier under
 * one property, and lets callers read that identifier back or list every alternative view of a
 * given parent. GetAlternativeViewChildren goes through all instances of this classification. It
 * loads each one through the classification manager's data provider and keeps the ones whose
 * stored parent matches.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using CYVIVEX.Abstract.Content;

using Lib=CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.Kernel.Classification
{
    public class AlternativeViewClassification : CollectableClassification, IAlternativeViewClassification
    {
        public static Guid GUID = new Guid("00004032-312F-4DF8-AD2D-789E34EC3D72");

        public static string ALTERNATIVE_PARENT_UID = "PARENT_ID";

        public override Guid ClassificationUID
        {
            get { return AlternativeViewClassification.GUID; }
        }

        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                return new string[]{ALTERNATIVE_PARENT_UID};
            }
        }

        /// <summary>
        /// Returns false with Guid.Empty both when the property is missing and when it holds null,
        /// so a true result always carries a stored value.
        /// </summary>
        public bool TryGetParentUid(IContent content, out Guid parentUid)
        {
            Guid? tmp=null;
            parentUid = Guid.Empty;

            if (TryGetValue<Guid?>(content, out tmp, AlternativeViewClassification.ALTERNATIVE_PARENT_UID))
            {
                if (tmp.HasValue)
                {
                    parentUid = tmp.Value;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Each instance is loaded before its parent is compared, so the cost grows with the number
        /// of classified instances.
        /// </summary>
        public virtual IList<Lib.IWinXContent> GetAlternativeViewChildren(IContent parent)
        {
            var retVal = new List<Lib.IWinXContent>();

            foreach (var possibleAI in this.Instances())
            {
                var dataResult = ClassificationManager.DataProviderInstance.GetContentObject(possibleAI, false) as CYVIVEX.WinX.Library.Classes.DataProviderContentResult;

                // Instances whose load gives no result object or an empty list are skipped, and
                // only the first content of a non-empty list is checked.
                if (dataResult != null)
                if (dataResult.ResultList != null)
                if (dataResult.ResultList.Count > 0)
                {
                    var content = dataResult.ResultList.First();
                
                    Guid aiParent;
                    if (TryGetParentUid(content, out aiParent))
                    if (aiParent == parent.UID)
                    {
                        retVal.Add(content);
                    }
                }
            }

            return retVal;
        }
    }
}
