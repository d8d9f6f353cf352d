/*
 * Abstract base for classifications that compute some of their property values: each subclass
 * lists the IDs of those properties in AutonomousPropertyIDs and implements
 * SetAdditionalInformation to write values into a content DTO. The helpers resolve those IDs to
 * meta properties, recognize a property value by type and by name or ID, and overwrite the GUID
 * list of a chosen property.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Service;
using CYVIVEX.Content.ACM;
using CYVIVEX.Service.DTO.V240;
using CyvivexContent = CYVIVEX.Service.DTO.V240.CyvivexContent;

namespace CYVIVEX.Kernel.Classification
{
    public abstract class AutonomousClassification : SystemClassification
    {
        public AutonomousClassification(System.Guid uid, CYVIVEXEnvironment environment) : base(uid, environment)
        { }

        protected List<System.Guid> AutonomousPropertyIDs { get; set; }

        public virtual CYVIVEXClassList<MetaProperty> AutonomousMetaProperties()
        {
            // Loads the meta properties anew on each call from the IDs the subclass set, so the
            // list must be assigned in the subclass constructor.
            return LoadMetaPropertiesByID(AutonomousPropertyIDs);
        }

        public bool IsAutonmousPropertyUID(System.Guid uid)
        {
            // A null result from loading simply yields false.
            CYVIVEXClassList<MetaProperty> props = AutonomousMetaProperties();
            if (props != null)
                foreach (MetaProperty elem in props)
                    if (elem.UID.Equals(uid))
                        return true;
            return false;
        }

        public abstract void SetAdditionalInformation(CyvivexContent content, Context context, CYVIVEXSession session, bool avoidRecursion = false);

        public static void SetTargetGuids(CyvivexContent content, Guid metaPropertyID, Guid[] targets)
        {
            if (content != null && targets != null)
            {
                // Only the first GuidPropertyValue with the given meta property ID is changed and
                // its IndexValues are replaced wholesale, e.g. targets {A, B} become {A, B}, and
                // an empty array clears them.
                foreach (PropertyValue value in content.PropertyValues)
                {
                    //We update the checked out information if wanted
                    if (value.MetaPropertyID.Equals(metaPropertyID) && value is GuidPropertyValue)
                    {
                        GuidPropertyValue gpv = (GuidPropertyValue)value;

                        List<Guid?> guidValues = new List<Guid?>();
                        foreach (Guid currentGuid in targets)
                            guidValues.Add(currentGuid);

                        gpv.IndexValues = guidValues.ToArray();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// The type check comes first; after it, either a tag name match or a meta property ID
        /// match is enough.
        /// </summary>
        protected bool IsRequiredProperty<T>(PropertyValue item, string name, Guid metaUID)
        {
            //Property Value exists
            if (item != null && item is T)
            {
                //Name matches
                if (item.MetaPropertyTag != null && item.MetaPropertyTag.Name.Equals(name))
                    return true;
                //UID matches
                if (item.MetaPropertyID.Equals(metaUID))
                    return true;
            }

            return false;
        }
    }
}
