/*
 * Task classification that also recognises content carrying one of two older classification IDs,
 * so content under those IDs still matches. Subclasses can swap the older IDs by overriding the
 * two virtual properties.
 */
using System;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.MRO.Classification
{
    public class CompatibleTaskClassification : TaskClassification
    {
        public static Guid GUID_KERNEL = new Guid("182b808d-1095-4965-b00a-0f4437cc6379");
        public static Guid GUID_COMMISSIONING_KERNEL = new Guid("00003532-9998-4AD7-8C12-2C448881805B");
        
        public CompatibleTaskClassification(string sessionId)
            : base(sessionId)
        {
        }

        protected virtual Guid ClassificationUID_Old
        {
            get { return GUID_KERNEL; }
        }

        protected virtual Guid ClassificationUID_Commisioning_Old
        {
            get { return GUID_COMMISSIONING_KERNEL; }
        }

        /// <summary>
        /// Content matches if it carries the current ID, the first older ID or the commissioning
        /// ID; the checks run in that order and stop at the first match.
        /// </summary>
        public override bool FullfilledBy(IWinXContent content)
        {
            return FullfillsClassification(content, ClassificationUID) || FullfillsClassification(content, ClassificationUID_Old) || FullfillsClassification(content, ClassificationUID_Commisioning_Old);

        }

        /// <summary>
        /// Only the current ID and the first older ID are checked here; unlike FullfilledBy, the
        /// commissioning ID is not.
        /// </summary>
        public override bool DefinedBy(IMetaDefinition metaDefinition)
        {
            return MetaDefDefinesClassification(metaDefinition, ClassificationUID) || MetaDefDefinesClassification(metaDefinition, ClassificationUID_Old);
        }
    }
}
