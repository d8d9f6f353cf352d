/*
 * Gives each preset key an explicit number from 1 to 22, with undefined as 0. That is also what
 * default(PresetKeys) yields, so an unset field reads as undefined.
 */
namespace CYVIVEX.Kernel
{
  public enum PresetKeys
  {
    undefined = 0,
    CompassOffsetDegrees = 1,
    PriorityThreshold = 2,
    SyncMode = 3,
    ServerName = 4,
    PositioningMode = 5,
    CYVIVEXContextName = 6,
    PortNumber = 7,
    ActivatePushService = 8,
    Protocol = 9,
    SpatialiteDbPath = 10,
    PushServerName = 11,
    CYVIVEXApplicationName = 12,
    CYVIVEXAuthContentService = 13,
    AuthServerName = 14,
    AuthPortNumber = 15,
    CYVIVEXContentService = 16,
    AuthProtocol = 17,
    MemoryUsage = 18,
    PushPortNumber = 19,
    CYVIVEXPushService = 20,
    UpdateExpirySeconds = 21,
    ShowSystemProperties = 22
  }
}
