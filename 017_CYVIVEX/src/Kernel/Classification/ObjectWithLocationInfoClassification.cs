/*
 * Reads a free-text location description from content through the base string lookup. The lookup
 * is keyed by a fixed property name under this classification's id.
 */
using System;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public class ObjectWithLocationInfoClassification : BaseClassification, IObjectWithLocationInfoClassification
    {
        public static readonly Guid UID = new Guid("9682BE62-744D-4A94-BCE3-9A6C7646B2D8");
        public static readonly string LOCATION_INFO_PROPERTY_NAME = "LOCATIONINFO";

        public ObjectWithLocationInfoClassification(string sessionId) : base(sessionId)
        {
        }

        public override Guid ClassificationUID => UID;

        /// <summary>
        /// Returns the base lookup's result as is; locationDescription holds whatever that lookup
        /// assigns when it fails.
        /// </summary>
        public bool TryGetLocationInfo(IContent content, out string locationDescription)
        {
            return TryGetValue(content, LOCATION_INFO_PROPERTY_NAME, out locationDescription);
        }
    }
}
