/*
 * Records one change to a multi-language text as one ChangedValue per language slot in the indexed
 * array, rather than as a single primary value. InitWithStringChangeLogs rebuilds that array from
 * a plain string change log. ToString prints each slot's from and to value, and
 * ChangedValue.ChangedFrom looks up each from value through this log's Predecessor chain or its
 * origin property.
 */
namespace CYVIVEX.Kernel.ChangeLog
{
  public class MultiLanguageChangeLog : PropertyValueChangeLog<string>
  {
    public MultiLanguageChangeLog()
    {
    }

    /// <summary>
    /// Only IndexedValues are set. ChangedTo always returns null
    /// </summary>
    public override string ChangedTo
    {
      // Only the getter is overridden, so the inherited setter still stores the value and marks
      // PrimaryValueChanged.
      get
      {
        return null;
      }
    }

    /// <summary>
    /// custom init method if the changeLog has String Values
    /// </summary>
    /// <param name="item">string changeLog</param>
    /// <returns></returns>
    public virtual void InitWithStringChangeLogs(PropertyValueChangeLog<string> item)
    {
      if (item != null)
      {
        // Copied entries get this log as Owner, so their ChangedFrom follows this log's
        // predecessors and not the source's; OriginProperty is not copied.
        m_changedIndexedValues = new ChangedValue<string>[10];

        //kopiere Sprachen
        for (int i = 0; i < 10; i++)
        {
          if (item.ChangedIndexedValues[i] != null)
          {
            m_changedIndexedValues[i] = new ChangedValue<string>(this);
            m_changedIndexedValues[i].ChangedTo = item.ChangedIndexedValues[i].ChangedTo;
            m_changedIndexedValues[i].Index = i;
            m_changedIndexedValues[i].Owner = this;
          }
        }
        TimeStamp = item.TimeStamp;
        ObjectVersion = item.ObjectVersion;
        CyvivexSessionUID = item.CyvivexSessionUID;
      }
    }

    public override string ToString()
    {
      string retValFrom = "";
      string retValTo = "";

      int count = 10;
      // Without an origin property, ten slots are printed; otherwise the environment's language
      // count sets the number.
      if (this.OriginProperty != null)
        count = this.OriginProperty.Owner.Environment.GetLanguageCount();

      for (int i = 0; i < count; i++)
      {
        string valFrom = "null";
        string valTo = "null";

        if (this.ChangedIndexedValues[i] != null)
        {
          valFrom = this.ChangedIndexedValues[i].ChangedFrom;
          valTo = this.ChangedIndexedValues[i].ChangedTo;
        }

        retValFrom += $",[{i}] {valFrom}";
        retValTo += $",[{i}] {valTo}";
      }
      return $"[{retValFrom}] => [{retValTo}]  (at {this.TimeStamp})";
    }
  }
}
