#region Using Directives

using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;

#endregion

namespace CYVIVEX.Kernel.Classification
{
    public class POIGroupClassification : GeoClassification, IPOIGroupClassification
    {
        public static Guid GUID = new Guid("5CA1BCED-C2C4-42AC-B548-DB7E9359A38F");
        public static string GROUPID_NAME = "POI_GROUP_ID";
        /// <summary>
        /// The same property name is used by the named object classification for its description.
        /// </summary>
        public static string DESCRIPTION_NAME = "DESCR";

        public override Guid ClassificationUID
        {
            get { return GUID; }
        }

        #region IPOIGroupClassification Members

        protected override System.Collections.Generic.IEnumerable<string> PropertyNames
        {
            get
            {
                // Group identifier and description precede the inherited geo property name.
                var returnValue = new List<string>();
                returnValue.Add(GROUPID_NAME);
                returnValue.Add(DESCRIPTION_NAME);
                returnValue.AddRange(base.PropertyNames);
                return returnValue;
            }
        }

        /// <summary>
        /// Tries to retrieve the ID of the group the item is belonging.
        /// </summary>
        /// <param name="content">The item where to look for</param>
        /// <param name="uid">The UID of the group.</param>
        /// <returns>Default is true, if method succeeds.</returns>
        public bool TryGetID(IContent content, out Guid? uid)
        {
            // Starts as Guid.Empty, which is returned along with false when the property is
            // absent.
            uid = Guid.Empty;
            Property<Guid?> prop;
            if (TryGetProperty(content, GROUPID_NAME, out prop))
            {
                // A stored null is passed through as a null identifier while the method still
                // returns true.
                uid = prop.Value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the description.
        /// </summary>
        /// <param name="content">The item where to look for.</param>
        /// <param name="description">The description.</param>
        /// <returns>Default is <code>true</code>, if method succeeds.</returns>
        public bool TryGetDescription(IContent content, out string description)
        {
            description = null;
            Property<string> prop;
            if (TryGetProperty(content, DESCRIPTION_NAME, out prop))
            {
                // The description may be null even though true is returned.
                description = prop.Value;
                return true;
            }
            return false;
        }

        #endregion
    }
}
