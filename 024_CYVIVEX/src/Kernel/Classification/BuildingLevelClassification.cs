/*
 * Describes a building level as a point-of-interest group extended with a level index and a level
 * height, both stored as nullable properties. The two readers fetch the property object rather
 * than its value, so they can tell a missing property from one left empty.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Enum;

using Service=CYVIVEX.Service;
using Content=CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public class BuildingLevelClassification : POIGroupClassification, IBuildingLevelClassification
    {
        public static Guid GUID = new Guid ("22222875-95E4-4F6D-9234-D1F787C32B67");

        public static string LEVEL_INDEX_NAME = "LEVEL_INDEX";

        public static string LEVEL_HEIGHT_NAME = "LEVEL_HEIGHT";

        public override Guid ClassificationUID
        {
            get { return BuildingLevelClassification.GUID; }
        }

        /// <summary>
        /// Height and index come first, followed by every name of the base group, so level contents
        /// also carry all group properties.
        /// </summary>
        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                List<string> tags = new List<string>();
                tags.Add(BuildingLevelClassification.LEVEL_HEIGHT_NAME);
                tags.Add(BuildingLevelClassification.LEVEL_INDEX_NAME);
                tags.AddRange(base.PropertyNames);

                return tags;
            }
        }

        /// <summary>
        /// Returns true when the property exists even if it holds null, and then index is 0. A
        /// missing property also leaves 0, so only the return value tells the two cases apart.
        /// </summary>
        public bool TryGetLevelIndex(Abstract.Content.IContent content, out int index)
        {
            index = 0;
            Abstract.Content.Property<int?> indexProperty;
            if (TryGetProperty<int?>(content, BuildingLevelClassification.LEVEL_INDEX_NAME, out indexProperty))
            {
                index = indexProperty.Value.HasValue ? indexProperty.Value.Value : 0;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same contract as TryGetLevelIndex: a present but empty height gives true and 0.0.
        /// </summary>
        public bool TryGetLevelHeight(Abstract.Content.IContent content, out double height)
        {
            height = 0;
            Abstract.Content.Property<double?> heightProperty;
            if (TryGetProperty<double?>(content, BuildingLevelClassification.LEVEL_HEIGHT_NAME, out heightProperty))
            {
                height = heightProperty.Value.HasValue ? heightProperty.Value.Value : 0;
                return true;
            }

            return false;
        }
    }
}
