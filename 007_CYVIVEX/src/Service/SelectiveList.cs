/*
 * Named list of SelectiveItem entries with an id and an int type, serialized as a DTOInstance.
 * Equality checks ID, Name by ordinal string comparison, and Items through
 * DataComparationUtil.CompareList; Type and the inherited members are not compared.
 */
using System;
using System.Runtime.Serialization;

using CYVIVEX.Kernel;

namespace CYVIVEX.Service
{
    [DataContract]
    public class SelectiveList : DTOInstance
    {

        [DataMember]
        public Guid ID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Type { get; set; }

        [DataMember]
        public SelectiveItem[] Items { get; set; }

        public SelectiveList() { }

        /// <summary>
        /// Stamps the inherited ServiceVersion; the parameterless constructor leaves it at its
        /// default.
        /// </summary>
        public SelectiveList(ServiceVersions version)
        {
            ServiceVersion = version;
        }

        public override bool Equals(object obj)
        {
            return obj is SelectiveList && Equals((SelectiveList)obj);
        }
        
        public bool Equals(SelectiveList other)
        {
            if ( other != null )
            {
                #region Check all properties

                if (!ID.Equals(other.ID))
                {
                    return false;
                }

                // A null Name matches only another null Name; a non-null Name against null is
                // unequal, since string.Equals returns false for a null argument.
                if (Name != null)
                {
                    if (!Name.Equals(other.Name))
                    {
                        return false;
                    }
                }
                else if (other.Name != null)
                {
                    return false;
                }
                if ( !DataComparationUtil.CompareList<SelectiveItem>(Items, other.Items))
                {
                    return false;
                }
                #endregion
                return true;
            }
            return false;
        }
        
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

    }
}
