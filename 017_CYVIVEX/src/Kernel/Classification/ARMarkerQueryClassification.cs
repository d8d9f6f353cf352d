/*
 * Reads and writes the marker id on query content through the query classification base's typed
 * property lookup. A missing property reads as 0 and makes a write do nothing.
 */
using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Classification
{
    internal class ARMarkerQueryClassification : QueryClassification, IARMarkerQueryClassification
    {
        public static Guid ARMARKER_UID = new Guid("41a1c85b-e62f-467f-9044-994f3cccee67");
        public static string ARMARKER_ID_PROPERTY = "ARMARKERID";

        public ARMarkerQueryClassification(string sessionId) : base(sessionId)
        {
        }

        public override Guid ClassificationUID => ARMARKER_UID;

        public int GetARMarkerID(IContent content)
        {
            IProperty<int> prop = null;
            if (TryGetProperty(content,ARMARKER_ID_PROPERTY, out prop))
            {
                return prop.Value;
            }
            return 0;
        }

        /// <summary>
        /// Writes only when the property already exists. No property is created, and the caller
        /// gets no sign that nothing was written.
        /// </summary>
        public void SetARMarkerID(IContent content, int arMarkerID)
        {
            IProperty<int> prop = null;
            if (TryGetProperty(content, ARMARKER_ID_PROPERTY, out prop))
            {
                prop.Value = arMarkerID;
            }
        }
    }
}
