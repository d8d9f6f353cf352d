/*
 * Exposes a single nullable integer status-color property on content, and its getter passes the
 * stored int? through without substituting a default.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    class StatusColorClassification : BaseClassification, IStatusColorClassification
    {
        public static Guid GUID = new Guid("1E84CF6C-CF6D-49B7-8EAF-C013CB384DC5");
        public static string STATUSCOLOR_NAME = "STATUSCOLOR";

        public override Guid ClassificationUID
        {
            get
            {
                return GUID;
            }
        }

        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                return new string[] { STATUSCOLOR_NAME};
            }
        }

        /// <summary>
        /// Unlike the ID getters in this document, an empty value stays null here, so a true result
        /// can come with a null color; false means the property was not found.
        /// </summary>
        public virtual bool TryGetStatusColor(CYVIVEX.Abstract.Content.IContent content, out int? statusColor)
        {
            statusColor = null;
            Property<int?> prop;
            if (TryGetProperty(content, STATUSCOLOR_NAME, out prop))
            {
                statusColor = prop.Value;
                return true;
            }
            return false;
        }
    }
}
