/*
 * Builds a serializable snapshot of a DataExchangeSource. The snapshot holds the source's
 * identity, timestamps, version, name and namespace, plus one description per language, the user
 * and satellite of the current session, and its meta-class and content items converted to
 * CyvivexContent. The constructor fills these through the private Set helpers. Each helper checks
 * the source (and, where used, its environment) for null and otherwise leaves the property at its
 * default. Equality compares every data member one by one. The array members go through
 * DataComparationUtil.CompareList, and a null member matches only a null member on the other side.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CYVIVEX.Content.ACM;
using CYVIVEX.Kernel;
using CYVIVEX.Service;

namespace CYVIVEX.DataExchange
{
    /// <summary>
    /// This class is the DTO implementation for CYVIVEX data exchange.
    /// </summary>
    [DataContract]
    [Serializable]
    public class CYVIVEXExchange : IEquatable<CYVIVEXExchange>
    {
        /// <summary>
        /// A null source gives an instance with Guid.Empty IDs, default DateTimes, version zero and
        /// null strings and arrays.
        /// </summary>
        public CYVIVEXExchange(DataExchangeSource exchange)
        {
            if (exchange != null)
            {
                this.ExportID = exchange.UID;
                this.CTS = exchange.CreationTimeStamp;
                this.UTS = exchange.UpdateTimeStamp;
                this.Version = exchange.Version;

                this.SetDescription(exchange);

                this.Name = exchange.Name;
                this.Namespace = exchange.Namespace;

                this.SetUserAndSatellite(exchange);
                this.SetMetaClasses(exchange);
                this.SetContentObjects(exchange);
            }
        }

        private void SetDescription(DataExchangeSource exchange)
        {
            if (exchange != null && exchange.Environment != null)
            {
                // The array is sized by the environment's language count, and slot i holds the
                // description for language i; with zero languages it is an empty array rather than
                // null.
                this.Descripions = new string[exchange.Environment.GetLanguageCount()];
                for (int i = 0; i < exchange.Environment.GetLanguageCount(); i++)
                {
                    this.Descripions[i] = exchange.InternationalDescription(i);
                }
            }
        }

        /// <summary>
        /// Converts each item with SerializeExt at service version V210 and OS type Unknown, and
        /// drops items that convert to null. When nothing converts it returns null instead of an
        /// empty array, so an empty range ends up as a null member; Equals treats that as different
        /// from an empty array.
        /// </summary>
        private CyvivexContent[] SerializeIntern(List<ContentAbstract> abstractItems)
        {
            List<CyvivexContent> retVal = new List<CyvivexContent>();
            foreach (var item in abstractItems)
            {
                CyvivexContent content = CYVIVEXContentSerializer.SerializeExt(item, ServiceVersions.V210, CYVIVEX.Service.DTO.V220.OSTypes.Unknown);
                if (content != null)
                {
                    retVal.Add(content);
                }
            }
            if (retVal.Count > 0)
            {
                return retVal.ToArray();
            }
            return null;
        }


        private void SetMetaClasses(DataExchangeSource exchange)
        {
            if (exchange != null)
            {
                this.MetaClasses = SerializeIntern(exchange.AbstractMetaClassRange());
            }
        }

        private void SetContentObjects(DataExchangeSource exchange)
        {
            if (exchange != null)
            {
                this.ContentObjects = SerializeIntern(exchange.AbstractContentRange());
            }
        }

        /// <summary>
        /// Each ID is set only if the whole chain (environment, current session, login or
        /// satellite) is present, otherwise it stays Guid.Empty.
        /// </summary>
        private void SetUserAndSatellite(DataExchangeSource exchange)
        {
            if (exchange != null && exchange.Environment != null)
            {
                CYVIVEXSession session = exchange.Environment.CurrentSession();
                if (session != null)
                {
                    if (session.Login != null)
                    {
                        this.ExportUserID = session.Login.UID;
                    }
                    if (session.Satellite != null)
                    {
                        this.SatelliteID = session.Satellite.UID;
                    }
                }
            }
        }
        /// <summary>
        /// Taken from the source's UID; on import it becomes the exchange ID of the new blueprint.
        /// </summary>
        [DataMember]
        public Guid ExportID { get; set; }
        
        /// <summary>
        /// The constructor never assigns this, so a freshly built instance carries the default
        /// DateTime, while a deserialized one gets the stored value.
        /// </summary>
        [DataMember]
        public DateTime ExportTS { get; internal set; }

        [DataMember]
        public Guid SatelliteID { get; set; }

        [DataMember]
        public Guid ExportUserID { get; set; }

        /// <summary>
        /// Indexed by language number, matching the index used by SetInternationalDescription on
        /// import.
        /// </summary>
        [DataMember]
        public string[] Descripions { get; set; }

        [DataMember]
        public int Version { get; set; }

        [DataMember]
        public DateTime CTS { get; set; }

        [DataMember]
        public DateTime UTS { get; set; }

        [DataMember]
        public CyvivexContent[] MetaClasses { get; set; }

        [DataMember]
        public CyvivexContent[] ContentObjects { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Namespace { get; set; }

        #region IEquatable methods

        public override bool Equals(object obj)
        {
            // Any object that is not a CYVIVEXExchange, including null, is unequal.
            return (obj is CYVIVEXExchange) ? this.Equals((CYVIVEXExchange)obj) : false;
        }

        /// <summary>
        /// Checks run in a fixed order and return false at the first difference. Name and Namespace
        /// use string.Equals, which is ordinal and case-sensitive.
        /// </summary>
        public bool Equals(CYVIVEXExchange toCompare)
        {
            if (toCompare != null)
            {
                if (!this.ExportID.Equals(toCompare.ExportID))
                {
                    return false;
                }
                if (!this.ExportTS.Equals(toCompare.ExportTS))
                {
                    return false;
                }

                if (!this.SatelliteID.Equals(toCompare.SatelliteID))
                {
                    return false;
                }

                if (!this.ExportUserID.Equals(toCompare.ExportUserID))
                {
                    return false;
                }

                if (!this.Version.Equals(toCompare.Version))
                {
                    return false;
                }

                if (!this.CTS.Equals(toCompare.CTS))
                {
                    return false;
                }

                if (!this.UTS.Equals(toCompare.UTS))
                {
                    return false;
                }

                if (this.Descripions != null)
                {
                    if (!DataComparationUtil.CompareList(this.Descripions, toCompare.Descripions))
                    {
                        return false;
                    }
                }
                else if (toCompare.Descripions != null)
                {
                    return false;
                }

                if (this.ContentObjects != null)
                {
                    if (!DataComparationUtil.CompareList(this.ContentObjects, toCompare.ContentObjects))
                    {
                        return false;
                    }
                }
                else if (toCompare.ContentObjects != null)
                {
                    return false;
                }

                if (this.MetaClasses != null)
                {
                    if (!DataComparationUtil.CompareList(this.MetaClasses, toCompare.MetaClasses))
                    {
                        return false;
                    }
                }
                else if (toCompare.MetaClasses != null)
                {
                    return false;
                }

                if (this.Name != null)
                {
                    if (!this.Name.Equals(toCompare.Name))
                    {
                        return false;
                    }
                }
                else if (toCompare.Name != null)
                {
                    return false;
                }

                if (this.Namespace != null)
                {
                    if (!this.Namespace.Equals(toCompare.Namespace))
                    {
                        return false;
                    }
                }
                else if (toCompare.Namespace != null)
                {
                    return false;
                }

                return true;
            }
            return false;
        }
        #endregion

    }
}
