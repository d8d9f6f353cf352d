/*
 * Mutable geographic position of latitude, longitude and altitude, each a double.
 */
using Interfaces = CYVIVEX.Kernel.Interfaces;
using DTO_V223 = CYVIVEX.Kernel.Content.Service.DTO.V223;
using DTO_V260 = CYVIVEX.Service.DTO.V260;
namespace CYVIVEX.Kernel
{
    public interface IGeoInformation
    {
        double Latitude { get; set; }
        double Longitude { get; set; }
        double Altitude { get; set; }
    }
}
