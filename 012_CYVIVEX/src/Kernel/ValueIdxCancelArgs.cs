using System;

namespace CYVIVEX.Kernel
{
  /// <summary>
  /// ValueIdxCancelArgs**
  /// </summary>
  public class ValueIdxCancelArgs : ValueChangedIdxArgs
  {
    /// <summary>
    /// Cancel**
    /// </summary>
    public bool Cancel { get; set; }

    /// <summary>
    /// Initializes a new instance of ValueIdxCancelArgs***
    /// </summary>
    /// <param name="index">Index****</param>
    /// <param name="value">value****</param>
    /// <param name="oldValue">old value*****</param>
    /// <param name="originalValue">original value******</param>
    public ValueIdxCancelArgs(int index, object value, object oldValue, object originalValue)
    {
      // Cancel starts false; a handler sets it to true to ask that the indexed change be rejected.
      this.Index = index;
      this.OldValue = oldValue;
      this.Value = value;
      this.OriginalValue = originalValue;
    }
  }
}
