namespace CYVIVEX.Kernel
{
  /// <summary>
  /// Undefined is -1 so that the default value 0 means Open.
  /// </summary>
  public enum PresetRestrictionLevel
  {
    Open = 0,
    Restricted = 1,
    Undefined = -1	//does not exist for mobile client
  }
}
