/*
 * Lets a task classification match content or meta definitions tagged with older identifiers as
 * well as the current one. Subclasses override the two protected identifier properties to change
 * which older identifiers are accepted.
 */
using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;
namespace CYVIVEX.MRO.Classification
{
	public class CompatibleTaskClassification : TaskClassification
	{

        public static Guid GUID_KERNEL = new Guid("182b808d-1095-4965-b00a-0f4437cc6379");
        public static Guid GUID_COMMISSIONING_KERNEL = new Guid("00003532-9998-4AD7-8C12-2C448881805B");

        protected virtual Guid ClassificationUID_Old { get { return GUID_KERNEL; } }
        protected virtual Guid ClassificationUID_Commisioning_Old { get { return GUID_COMMISSIONING_KERNEL; } }

        #region " Content Specific "

        /// <summary>
        /// Content matches if it fulfils any one of the three identifiers: the current one, the old
        /// one or the commissioning one.
        /// </summary>
        public override bool FullfilledBy(IContent content)
        {
            return BaseClassification.FullfillsClassification(content, ClassificationUID)
                || BaseClassification.FullfillsClassification(content, ClassificationUID_Old)
                || BaseClassification.FullfillsClassification(content, ClassificationUID_Commisioning_Old);
        }

        /// <summary>
        /// Only the current and the old identifier are checked here; a meta definition tagged only
        /// with the commissioning identifier gives false.
        /// </summary>
        public override bool DefinedBy(IMetaDefinition metaDefinition)
        {   
            return BaseClassification.MetaDefDefinesClassification(metaDefinition, ClassificationUID)
                || BaseClassification.MetaDefDefinesClassification(metaDefinition, ClassificationUID_Old);
        }

        #endregion
	}
}
