namespace CYVIVEX.Kernel.ChangeLog
{
  /// <summary>
  /// Change log that stores a geo value as one whole value, never per index.
  /// </summary>
  public class GeoDataChangeLog : PropertyValueChangeLog<GeoInformation>
  {
    public GeoDataChangeLog()
    {
    }

    /// <summary>
    /// Geodaten werden als Ganzes behandelt. Daher sollen Einträge für bestimmte
    /// Felder nicht in der Datenbase eingetragen werden
    /// </summary>
    public override ChangedValue<GeoInformation>[] ChangedIndexedValues
    {
      get { return null; }
      // Any assignment throws, so per-index entries cannot be stored for geo data.
      set { throw new System.ArgumentNullException(); }
    }

    /// <summary>
    /// custom init method if the changeLog has double Values
    /// </summary>
    /// <param name="vals">double changeLog</param>
    /// <returns></returns>
    internal virtual void InitWithDoubleChangeLogs(PropertyValueChangeLog<double> vals)
    {
      // Expects entries 0, 1 and 2 in the double log to be non-null; missing ones throw.
      ChangedTo = new GeoInformation(vals.ChangedIndexedValues[0].ChangedTo, vals.ChangedIndexedValues[1].ChangedTo, vals.ChangedIndexedValues[2].ChangedTo);
      TimeStamp = vals.TimeStamp;
      ObjectVersion = vals.ObjectVersion;
      CyvivexSessionUID = vals.CyvivexSessionUID;
      // Unlike the string copy in MultiLanguageChangeLog, the origin property is carried over too.
      OriginProperty = vals.OriginProperty;
    }
  }
}
