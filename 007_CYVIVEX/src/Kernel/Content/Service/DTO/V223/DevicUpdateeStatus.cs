/*
 * Device update status with a single member, MaintenanceAnnouncement, valued 0.
 */
namespace CYVIVEX.Kernel.Content.Service.DTO.V223
{
    public enum DevicUpdateeStatus
    {
        MaintenanceAnnouncement
    }
}
