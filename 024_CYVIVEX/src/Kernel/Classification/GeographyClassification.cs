#region Using Directives

using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Service.DTO.V252;

#endregion

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Extends Collectable Classification to define some named poperty names. 
    /// Any Geographic objects extends from this base class. 
    /// </summary>
    public class GeographyClassification : CollectableClassification, IGeographyClassification
    {
        public const string LINE_COLOR_PROPERTY_NAME = "LINECOLOR";
        public const string LINE_WIDTH_PROPERTY_NAME = "LINEWIDTH";
        public const string LINE_TYPE_PROPERTY_NAME = "LINETYPE";
        public const string POINTS_PROPERTY_NAME = "POINTS";
        public const string Z_LEVEL_PROPERTY_NAME = "Z_LEVEL";

        #region Fields

        /// <summary>
        ///     Uniquely identifies this class.
        /// </summary>
        private static readonly Guid GUID = new Guid("BF5B109F-0799-42EE-A233-15D428F37406");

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
        /// A new array is built on each read, so callers may change the result without affecting
        /// the classification.
        /// </summary>
        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                // The line and point properties are the whole set for this level; subclasses
                // append their own names to this list.
                return new[]
                {
                    LINE_COLOR_PROPERTY_NAME, LINE_WIDTH_PROPERTY_NAME, LINE_TYPE_PROPERTY_NAME,
                    POINTS_PROPERTY_NAME, Z_LEVEL_PROPERTY_NAME
                };
            }
        }

        /// <summary>
        /// Tries to get the LineColor.
        /// </summary>
        public bool TryGetLineColor(IContent content, out int? lineColor)
        {
            return TryGetValue(content, LINE_COLOR_PROPERTY_NAME, out lineColor);
        }

        /// <summary>
        /// Tries to get the LineWidth
        /// </summary>
        public bool TryGetLineWidth(IContent content, out int? lineWidth)
        {
            return TryGetValue(content, LINE_WIDTH_PROPERTY_NAME, out lineWidth);
        }

        /// <summary>
        /// Tries to get the LingType
        /// </summary>
        public bool TryGetLineType(IContent content, out GeographyLineType? lineType)
        {
            int? result;
            // A property that exists but holds null counts as missing here and yields false.
            if (TryGetValue(content, LINE_TYPE_PROPERTY_NAME, out result) && result.HasValue)
            {
                lineType = (GeographyLineType) result.Value;
                // A stored number that is not a defined member of the enum is read as a solid
                // line, so callers only ever receive a known line type.
                if (!Enum.IsDefined(typeof (GeographyLineType), lineType)) lineType = GeographyLineType.Solid;
                return true;
            }
            lineType = null;
            return false;
        }

        /// <summary>
        /// Tries to get the points
        /// </summary>
        public bool TryGetPoints(IContent content, out CYVIVEX.Service.DTO.V252.Geography points)
        {
            return TryGetValue(content, POINTS_PROPERTY_NAME, out points);
        }

        /// <summary>
        /// Trys to get the z level
        /// </summary>
        public bool TryGetZLevel(IContent content, out int? zLevel)
        {
            return TryGetValue(content, Z_LEVEL_PROPERTY_NAME, out zLevel);
        }

        #endregion
    }
}
