using System;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    internal class POIGroupItemClassification : BaseClassification, IPOIGroupItemClassification
    {
        public static Guid GUID = new Guid("C776D15F-195B-4011-9A74-7586A098FA70");
        public static string PARENTGROUPID_NAME = "PARENT_POI_GROUP_ID";

        public override Guid ClassificationUID
        {
            get { return GUID; }
        }

        protected override System.Collections.Generic.IEnumerable<string> PropertyNames
        {
            // Only the parent group identifier is listed; base names are not added.
            get { return new[] {PARENTGROUPID_NAME}; }
        }

        /// <summary>
        /// Tries to retrieve the UID of the parent POI's group.
        /// </summary>
        /// <param name="content">The item where to look for.</param>
        /// <param name="parentUid">The UID of the parent.</param>
        /// <returns>Default is true, if method succeeds.</returns>
        public bool TryGetParentID(IContent content, out Guid? parentUid)
        {
            // Guid.Empty is only a placeholder; on success it is overwritten, and the result can
            // be null if the stored value is null.
            parentUid = Guid.Empty;
            var prop = default(Property<Guid?>);
            if (TryGetProperty(content, PARENTGROUPID_NAME, out prop))
            {
                parentUid = prop.Value;
                return true;
            }
            return false;
        }
    }
}
