/*
 * Plain data holder for a client device's identifier, operating system type and version code,
 * model and manufacturer.
 */
namespace CYVIVEX.Kernel
{
    public class ClientInfo
    {
        public string DeviceID { get; set; }

        public string OsType { get; set; }

        public string OsVersionCode { get; set; }

        public string Model { get; set; }

        public string Manufacturer { get; set; }
    }
}
