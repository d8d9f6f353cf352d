namespace CYVIVEX.Kernel
{
  /// <summary>
  /// ValueCancelArgs***
  /// </summary>
  public class ValueCancelArgs : ValueChangedArgs
  {
    /// <summary>
    /// Cancel***
    /// </summary>
    public bool Cancel { get; set; }

    /// <summary>
    /// Initializes a new instance of ValueCancelArgs****
    /// </summary>
    /// <param name="value">value*****</param>
    /// <param name="oldValue">old value******</param>
    /// <param name="originalValue">original value******</param>
    public ValueCancelArgs(object value, object oldValue, object originalValue)
    {
      // Cancel starts false; a handler sets it to true to veto the change.
      this.OldValue = oldValue;
      this.Value = value;
      this.OriginalValue = originalValue;
    }
  }
}
