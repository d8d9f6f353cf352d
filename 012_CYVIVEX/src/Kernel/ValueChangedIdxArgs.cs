using System;

namespace CYVIVEX.Kernel
{
  /// <summary>
  /// ValueChangedIdxArgs*
  /// </summary>
  public class ValueChangedIdxArgs : ValueChangedArgs
  {
    /// <summary>
    /// Index*
    /// </summary>
    public int Index { get; set; }

    /// <summary>
    /// Initializes a new instance of ValueChangedIdxArgs**
    /// </summary>
    public ValueChangedIdxArgs()
    {

    }
    /// <summary>
    /// Initializes a new instance of ValueChangedIdxArgs**
    /// </summary>
    /// <param name="index">Index***</param>
    /// <param name="value">Value****</param>
    /// <param name="oldValue">old value****</param>
    /// <param name="originalValue">original value*****</param>
    public ValueChangedIdxArgs(int index, object value, object oldValue, object originalValue)
    {
      // Index identifies the affected element, for changes to an indexed value.
      this.Index = index;
      this.OldValue = oldValue;
      this.Value = value;
      this.OriginalValue = originalValue;
    }

  }
}
