/*
 * Push parameter keys, numbered 0 to 2 by declaration order.
 */
namespace CYVIVEX.Service.DTO.V223
{
    public enum PushParameterID
    {
        Application, Context, CurrentLocation
    }
}
