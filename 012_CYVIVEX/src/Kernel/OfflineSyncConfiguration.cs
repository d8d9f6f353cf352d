/*
 * Positive values are hour counts (Weekly = 7 × 24 = 168); zero and negatives aren't intervals.
 */
namespace CYVIVEX.Kernel
{
  public enum OfflineSyncConfiguration
  {
    NoSync = 0,
    Once = -1,
    EveryAppStart = -2,
    TwoHours = 2,
    FourHours = 4,
    Daily = 24,
    BiDaily = 48,
    Weekly = 168,
    Monthly = 720
  }
}
