using CYVIVEX.Content;
using CYVIVEX.Kernel;

namespace CYVIVEX.Interface
{
    /// <summary>
    /// A pseudo class for interface execution.
    /// </summary>
    public class InterfaceAdminTarget
    {
        /// <summary>
        /// The <see cref="Proxy"/> ordered interface object for <see cref="InterfaceAdministration"/>.
        /// </summary>
        public Proxy InterfaceObject { get; internal set; }
    }
}
