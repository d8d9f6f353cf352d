/*
 * Abstract data-contract base that groups the geographic push criteria under PushCriterion.
 */
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V223
{
    [DataContract]
    public abstract class GeoCriterion : PushCriterion
    {
        protected GeoCriterion() { }
    }
}
