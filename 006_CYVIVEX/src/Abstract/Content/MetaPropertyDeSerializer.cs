/*
 * Converts service meta property DTOs into IMetaProperty objects, copying the common fields and
 * then the fields found only on versioned DTO subclasses. It also resolves a selective list
 * reference against the lists given to Initialize. Initialize must be called first; until then
 * Deserialize returns null.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Service;

namespace CYVIVEX.Abstract.Content
{
    public class MetaPropertyDeSerializer : Deserializer<Service.MetaProperty, IMetaProperty>
    {
        protected virtual List<ISelectiveList> SelectiveLists { get; set; }

        public virtual void Initialize(List<ISelectiveList> selectiveLists)
        {
            SelectiveLists = selectiveLists;
        }

        public override bool Initialized()
        {
            return SelectiveLists != null;
        }

        /// <summary>
        /// First-match linear search by UID that returns null when no list has that UID. It relies
        /// on SelectiveLists being set, which Deserialize ensures by checking Initialized.
        /// </summary>
        private ISelectiveList GetSerializedSelectiveList(Guid uid)
        {
            foreach (ISelectiveList list in SelectiveLists)
            {
                if (list.UID.Equals(uid))
                {
                    return list;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null for a null DTO, a missing factory, or before Initialize has been called.
        /// </summary>
        public override IMetaProperty Deserialize(Service.MetaProperty property)
        {
            IMetaProperty newMetaProperty = null;
            if (property != null && Factory != null && Initialized())
            {
                newMetaProperty = Factory.CreateMetaPropertyInstance(property.ID);
                if (newMetaProperty != null)
                {
                    // The UID is assigned here even though the factory has already received the
                    // same ID.
                    newMetaProperty.UID = property.ID;
                    newMetaProperty.Name = property.Name;
                    newMetaProperty.Description = property.Description;
                    // Unknown numeric type codes become UNDEFINED.
                    newMetaProperty.PropertyType = ConvertToPropertyType(property.PropertyType);
                    newMetaProperty.Unit = property.Unit;
                    newMetaProperty.FormatString = property.FormatString;
                    newMetaProperty.OrderID = property.OrderID;
                    newMetaProperty.Priority = property.Priority;
                    newMetaProperty.IndexCount = property.IndexCount;
                    newMetaProperty.NeedsValidation = property.NeedsValidation;

                    newMetaProperty.InitialValues = property.InitialValues;
                    newMetaProperty.DefaultValues = property.DefaultValues;

                    // A V262 DTO with a LockStatus value takes precedence; otherwise the boolean
                    // Locked flag decides between LOCKED and UNLOCKED.
                    var v262metaProp = property as Service.DTO.V262.MetaProperty;
                    if (v262metaProp != null && v262metaProp.LockStatus.HasValue)
                    {
                        newMetaProperty.Lockstatus = v262metaProp.LockStatus.Value.ToLockStatus();
                    }
                    else
                    {
                        newMetaProperty.Lockstatus = property.Locked ? LockStatus.LOCKED : LockStatus.UNLOCKED;
                    }

                    // Each versioned field is copied only when the DTO's runtime type is that
                    // version's subclass; other DTOs leave the target's defaults untouched.
                    var v213MetaProp = property as Service.DTO.V213.MetaProperty;
                    if (v213MetaProp != null)
                    {
                        newMetaProperty.Visibility = v213MetaProp.Visibility;
                    }

                    var v244 = property as Service.DTO.V244.MetaProperty;
                    if (v244 != null)
                    {
                        newMetaProperty.Classifications = v244.Classifications;
                    }

                    // An ID that matches no known list sets SelectiveList to null.
                    if (property.SelectiveList != null)
                    {
                        newMetaProperty.SelectiveList = GetSerializedSelectiveList((Guid)property.SelectiveList);
                    }

                    var challenge = property as Service.DTO.V262.GuidMetaProperty;
                    if (challenge != null)
                    {
                        newMetaProperty.FilterQuery = challenge.FilterQuery;
                    }

                }
            }
            return newMetaProperty;
        }
    }
}
