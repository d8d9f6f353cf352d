using System;

namespace CYVIVEX.Kernel
{
  /// <summary>
  /// ValueChangedArgs **
  /// </summary>
  public class ValueChangedArgs : EventArgs
  {
    /// <summary>
    /// OldValue **
    /// </summary>
    public object OldValue { get; set; }
    /// <summary>
    /// OriginalValue **
    /// </summary>
    public object OriginalValue { get; set; }
    /// <summary>
    /// Value **
    /// </summary>
    public object Value { get; set; }

    /// <summary>
    /// Initializes a new instance of ValueChangedArgs*
    /// </summary>
    public ValueChangedArgs()
    {

    }

    /// <summary>
    /// Initializes a new instance of ValueChangedArgs**
    /// </summary>
    /// <param name="value">value***</param>
    /// <param name="oldValue">old value****</param>
    /// <param name="originalValue">original value****</param>
    public ValueChangedArgs(object value, object oldValue, object originalValue)
    {
      // Carries a value change as the new value, the immediately preceding value and the original
      // value, all untyped.
      this.OldValue = oldValue;
      this.Value = value;
      this.OriginalValue = originalValue;
    }
  }
}
