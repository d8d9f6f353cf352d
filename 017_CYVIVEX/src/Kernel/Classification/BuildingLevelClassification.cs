/*
 * Adds two per-content values, a level index and a level height, to the POI-group classification
 * it extends. Its preload list names these two properties first and then appends the base list.
 * Both readers look the named property up through TryGetProperty. Each reports false with a zero
 * result when the property is absent, and turns an existing but null value into zero.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public class BuildingLevelClassification : POIGroupClassification, IBuildingLevelClassification
    {
        public static Guid GUID = new Guid("22222875-95E4-4F6D-9234-D1F787C32B67");


        public static string LEVEL_HEIGHT_NAME ="LEVEL_HEIGHT";
        public static string LEVEL_INDEX_NAME ="LEVEL_INDEX";

        
        public BuildingLevelClassification(string sessionId)
            : base(sessionId)
        {
        }

        public override Guid ClassificationUID
        {
            get { return GUID; }
        }

        protected override IEnumerable<string> PropertiesToPreload
        {
            get
            {
                List<string> propertiesToPreload = new List<string>();
                propertiesToPreload.Add(LEVEL_HEIGHT_NAME);
                propertiesToPreload.Add(LEVEL_INDEX_NAME);
                propertiesToPreload.AddRange(base.PropertiesToPreload);
                return propertiesToPreload;
            }
        }

        public bool TryGetLevelIndex(IContent content, out int index)
        {
            index = 0;
            IProperty<int?> indexProperty;
            if (TryGetProperty<int?>(content, LEVEL_INDEX_NAME, out indexProperty))
            {
                // A property holding null yields index 0 and true, the same as a stored 0, so the
                // return value only says that the property exists.
                index = indexProperty.Value.HasValue?indexProperty.Value.Value:0;
                return true;
            }
            return false;
        }
        public bool TryGetLevelHeight(IContent content, out double height)
        {
            height = 0;
            IProperty<double?> heightProperty;
            if (TryGetProperty<double?>(content, LEVEL_HEIGHT_NAME, out heightProperty))
            {
                height = heightProperty.Value.HasValue ? heightProperty.Value.Value :0;
                return true;
            }
            return false;
        }
    }
}
