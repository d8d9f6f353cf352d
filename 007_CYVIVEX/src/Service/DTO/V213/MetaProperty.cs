using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V213
{
    [DataContract]
    public class MetaProperty : V212.MetaProperty, IEquatable<MetaProperty>
    {
        /// <summary>
        /// Visibility of the MetaProperty.
        /// <br/>
        /// <table border="1"><thead><tr><th>value	</th><th>description</th></tr></thead><tbody>
        /// <tr><td>0	</td><td>visible in every case</td></tr>
        /// <tr><td>1	</td><td>visible only for Administrator</td></tr>
        /// <tr><td>2	</td><td>visible only for editors</td></tr>
        /// <tr><td>8	</td><td>visible only for project administrator</td></tr></tbody></table>
        /// </summary>
        [DataMember]
        public virtual int Visibility { get; set; }

        public override bool Equals(object obj)
        {
            if (obj is MetaProperty)
            {
                return Equals((MetaProperty)obj);
            }

            // Objects from the unversioned base are compared on the base fields only.
            return (obj is Service.MetaProperty && base.Equals(obj));
        }

        public bool Equals(MetaProperty toCompare)
        {
            if (!base.Equals(toCompare))
                return false;

            // Visibility takes part in equality.
            if (Visibility != toCompare.Visibility) return false;
            return true;
        }
    }
}
