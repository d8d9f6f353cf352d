/*
 * Four age grades with gapped values; Undefined is -1, below New at 0.
 */
namespace CYVIVEX.Service.DTO.V244
{
    public enum AgeState
    {
        Undefined = -1, New = 0, Outdated = 5, Old = 10
    }
}
