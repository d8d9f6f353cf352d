/*
 * Value-series classification that reads the VALUE_SERIES property of content as a single string.
 */
using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.MRO.Classification
{
    internal class ValueSeriesClassification : BaseClassification, IValueSeriesClassification
    {
        public static Guid GUID = new Guid("4a9f14b6-0089-4d22-a85e-826a616a28ef");
        
        private const string SERIES_PROPERTY_NAME = "VALUE_SERIES";

        public ValueSeriesClassification(string sessionId) : base(sessionId)
        {
        }

        public override Guid ClassificationUID
        {
            get { return GUID; }
        }

        /// <summary>
        /// Returns false when the property is missing, and also when it holds null or an empty
        /// string; in the latter cases values still carries what was read.
        /// </summary>
        public bool TryGetValues(IContent content, out string values)
        {
            values = null;
            IProperty<string> valueSeriesProperty;
            if (TryGetProperty(content, SERIES_PROPERTY_NAME, out valueSeriesProperty))
            {
                values = valueSeriesProperty.Value;
                return !String.IsNullOrEmpty(values);
            }
            return false;
        }
    }
}
