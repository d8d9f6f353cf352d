/*
 * Objects carrying a nullable integer group right.
 */
using CYVIVEX.Kernel.Interfaces;
using CYVIVEX.Abstract.Content;
namespace CYVIVEX.Service.DTO.V260
{
    public interface IRightsRestrictable
    {
        int? GroupRight { get; set; }
    }
}
