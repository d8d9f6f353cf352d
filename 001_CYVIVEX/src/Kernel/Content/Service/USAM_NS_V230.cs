namespace CYVIVEX.Kernel.Content.Service
{
    /// <summary>
    /// Configuration item for the Satellite.LockStatus overload
    /// Redefine and extend by using UIConstraint with ConstraintTypes.Password and a SetterValue with '=0'
    /// Alternating to the boolean Satellite.Locked property this allows to lock a satellites only for user identities.
    /// </summary>
    public enum LockStatus
    {
        /// <summary>
        /// Satellite has GroupRight "readonly"
        /// </summary>
        Read = 0,
        /// <summary>
        /// Satellite has GroupRight "readonly" and all higher bits
        /// 
        /// </summary>
        ReadWrite = 10,
        /// <summary>
        /// Satellite has GroupRight "readonly" and "change_group_rights" plus all bits converted to property right bits
        /// (all valid ua bits will be mapped to sa bits!)
        /// </summary>
        UserReadSystemWrite = 20,
        /// <summary>
        /// Satellite has normal read/change rights plus "change_visibility_rights" mapped to property rights
        /// </summary>
        SystemReadUserWrite=30,

        // The kernel's ACM names for these levels: NotLocked is the default 0 (no write), Setable the
        // user-only write, WriteFinallyLocked the system-only write, Locked both.
        NotLocked = Read,
        Setable = SystemReadUserWrite,
        WriteFinallyLocked = UserReadSystemWrite,
        Locked = ReadWrite
    }
}

namespace CYVIVEX.Kernel.Content.Service.DTO.V223
{
    /// <summary>
    /// Update status of a device
    /// </summary>
    public enum DevicUpdateeStatus
    {
        /// <summary>
        /// A maintenance has been announced
        /// </summary>
        MaintenanceAnnouncement = 0
    }
}

namespace CYVIVEX.Kernel.Content.Service.DTO.V262
{
    /// <summary>
    /// Interval unit of date time axes
    /// </summary>
    public enum DateTimeIntervalType
    {
        /// <summary>
        /// Auto lets the axis pick its own unit. The remaining values ascend by unit size from
        /// Milliseconds to Years, so a larger number always means a coarser interval.
        /// </summary>
        Auto = 0,
        Milliseconds = 1,
        Seconds = 2,
        Minutes = 3,
        Hours = 4,
        Days = 5,
        Months = 6,
        Years = 7
    }
}
