namespace CYVIVEX.Kernel.ChangeLog
{
  /// <summary>
  /// Base class for changed status for an object item
  /// </summary>
  public class ChangedValue<T>
  {
    /// <summary>
    /// Parent value change log instance
    /// </summary>
    internal PropertyValueChangeLog<T> Owner;

    /// <summary>
    /// Index starts at 0 and ChangedTo at default(T) until AddLogEntry or a copy sets them.
    /// </summary>
    public ChangedValue(PropertyValueChangeLog<T> owner)
    {
      Owner = owner;
      Index = 0;
      ChangedTo = default(T);
    }

    /// <summary>
    /// Index of object inside array or collection
    /// </summary>
    public int Index { get; set; }

    /// <summary>
    /// Value, the object was changed to
    /// </summary>
    public T ChangedTo { get; set; }

    /// <summary>
    /// Value, the object was changed from
    /// </summary>
    public T ChangedFrom
    {
      get
      {
        if (Owner != null)
        {
          // With a predecessor, the old value is the predecessor's entry at the same index; origin
          // values are consulted only for the first log.
          if (Owner.Predecessor != null)
          {
            if (Owner.Predecessor is PropertyValueChangeLog<T>)
            {
              PropertyValueChangeLog<T> ownerPred = (PropertyValueChangeLog<T>)(Owner.Predecessor);
              if (ownerPred.ChangedIndexedValues != null)
              {
                // Throws if Index is outside the predecessor's array; if the predecessor has no entry
                // at that index, the value it started from is used.
                var predValue = ownerPred.ChangedIndexedValues[Index];
                if (predValue != null)
                {
                  return predValue.ChangedTo;
                }
                return new ChangedValue<T>(ownerPred) { Index = Index }.ChangedFrom;
              }
            }
          }
          else if (Owner.OriginProperty != null)
          {
            object originValue = Owner.OriginProperty.GetOriginValue(Index);
            // An origin value of another type, or null, yields default(T).
            if (originValue is T)
            {
              return (T)originValue;
            }
          }
        }

        return default(T);
      }
    }
  }
}
