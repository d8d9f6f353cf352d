using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Service.DTO.V252;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Classifies an object as a geographical polygon with fill color and transparency.
    /// </summary>
    public class PolygonClassification : GeographyClassification, IPolygonClassification
    {
        public const string FILL_COLOR_PROPERTY_NAME = "FILLCOLOR";
        public const string FILL_TRANSPARENCY_PROPERTY_NAME = "TRANSPARENCY";

        #region Fields

        /// <summary>
        ///     Uniquely identifies this class.
        /// </summary>
        private static readonly Guid GUID = new Guid("9DFEB372-CF71-42F8-9552-0DAF7DE021F3");

        #endregion

        #region IGeographyClassification Members

        /// <summary>
        /// Identifies uniquely this classification.
        /// </summary>
        public override Guid ClassificationUID
        {
            get { return GUID; }
        }

        /// <summary>
        /// A new list is built on each read, so adding to the result never changes the inherited
        /// names.
        /// </summary>
        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                // Fill properties come first, followed by the inherited line, point and z-level
                // names.
                var returnValue = new List<string> {FILL_COLOR_PROPERTY_NAME, FILL_TRANSPARENCY_PROPERTY_NAME};
                returnValue.AddRange(base.PropertyNames);
                return returnValue;
            }
        }

        /// <summary>
        /// Tries to get the FillColor.
        /// </summary>
        public bool TryGetFillColor(IContent content, out int? fillColor)
        {
            return TryGetValue(content, FILL_COLOR_PROPERTY_NAME, out fillColor);
        }

        /// <summary>
        /// Tries to get the Transparency in pecent.
        /// </summary>
        public bool TryGetFillTransparency(IContent content, out int? fillTransparency)
        {
            return TryGetValue(content, FILL_TRANSPARENCY_PROPERTY_NAME, out fillTransparency);
        }

        #endregion
    }
}
