using System;

namespace CYVIVEX.Data.DynamicLiveMode.DAO.DTO
{
    /// <summary>
    /// The installed version of one module.
    /// </summary>
    public class ModuleVersionTuple
    {
        public Guid ModuleID { get; set; }

        public Version Version { get; set; }
    }
}
