/*
 * A push message with no fields of its own beyond PushID.
 */
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V223
{
    [DataContract]
    public class UpdateMetaDefinitions : PushDTO
    {
    }
}
