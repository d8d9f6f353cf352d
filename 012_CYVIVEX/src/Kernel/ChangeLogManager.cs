using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Kernel.ChangeLog;

namespace CYVIVEX.Kernel
{
  /// <summary>
  /// Turns the stored change log rows of a property (as the data factory reads them, newest first)
  /// into typed change logs: rows of one object version form one log, and each log's predecessor
  /// is the next older one, so ChangedFrom can be walked back.
  /// </summary>
  public class ChangeLogManager : IChangeLogManager
  {
    private readonly CYVIVEXEnvironment m_environment;

    public ChangeLogManager(CYVIVEXEnvironment environment)
    {
      m_environment = environment;
    }

    /// <summary>
    /// One log for one stored row; a row with an index (0..9) sets that index, index -1 the value itself.
    /// </summary>
    public static PropertyValueChangeLog<T> ConvertChangeLog<T>(IPropertyChangeLogItem item, T value)
    {
      var log = new PropertyValueChangeLog<T>();
      AddRow(log, item, value);
      return log;
    }

    private static void AddRow<T>(PropertyValueChangeLog<T> log, IPropertyChangeLogItem item, T value)
    {
      log.ObjectVersion = item.Version;
      log.TimeStamp = item.Timestamp;
      log.CyvivexSessionUID = item.UpdateSession;
      log.ValidationTimestamp = item.ValidationTimeStamp;
      log.ValidationLoginUID = item.ValidationLogin;
      log.AddLogEntry(value, item.Index);
    }

    /// <summary>
    /// Groups the rows by object version (keeping their order) and converts each group with the row's typed value;
    /// rows without a value still mark the version.
    /// </summary>
    internal static List<PropertyValueChangeLog<T>> ConvertChangeLogs<T>(IEnumerable<IPropertyChangeLogItem> items, Func<IPropertyChangeLogItem, T?> value) where T : struct
    {
      return ConvertChangeLogs<T>(items, i => { T? v = value(i); return new Tuple<bool, T>(v.HasValue, v.GetValueOrDefault()); });
    }

    internal static List<PropertyValueChangeLog<T>> ConvertChangeLogs<T>(IEnumerable<IPropertyChangeLogItem> items, Func<IPropertyChangeLogItem, Tuple<bool, T>> value)
    {
      var result = new List<PropertyValueChangeLog<T>>();
      PropertyValueChangeLog<T> log = null;
      foreach (IPropertyChangeLogItem item in items)
      {
        if (log == null || log.ObjectVersion != item.Version)
        {
          log = new PropertyValueChangeLog<T>();
          result.Add(log);
        }
        Tuple<bool, T> v = value(item);
        if (v.Item1)
        {
          AddRow(log, item, v.Item2);
        }
        else
        {
          log.ObjectVersion = item.Version;
          log.TimeStamp = item.Timestamp;
          log.CyvivexSessionUID = item.UpdateSession;
        }
      }
      return result;
    }

    /// <summary>
    /// Converts the rows for the property's type; the result is newest first, and every log's predecessor is the
    /// next older log.
    /// </summary>
    internal static PropertyValueChangeLog[] ConvertChangeLogs(IPropertyChangeLogItem[] items, MetaProperty metaProperty, BaseProperty originProperty)
    {
      if (items == null || items.Length == 0 || metaProperty == null)
      {
        return new PropertyValueChangeLog[0];
      }
      var logs = new List<PropertyValueChangeLog>();
      switch (metaProperty.PropertyType)
      {
        case PropertyTypes.Bool:
          logs.AddRange(ConvertChangeLogs<bool>(items, i => i.ValueBool));
          break;
        case PropertyTypes.Int:
          logs.AddRange(ConvertChangeLogs<int>(items, i => i.ValueInt));
          break;
        case PropertyTypes.Long:
          logs.AddRange(ConvertChangeLogs<long>(items, i => i.ValueLong));
          break;
        case PropertyTypes.Double:
          logs.AddRange(ConvertChangeLogs<double>(items, i => i.ValueDouble));
          break;
        case PropertyTypes.DateTime:
          logs.AddRange(ConvertChangeLogs<DateTime>(items, i => i.ValueDateTime));
          break;
        case PropertyTypes.Guid:
        case PropertyTypes.Reference:
        case PropertyTypes.FileReference:
          logs.AddRange(ConvertChangeLogs<Guid>(items, i => i.ValueGuid));
          break;
        case PropertyTypes.GeoData:
          foreach (PropertyValueChangeLog<double> doubles in ConvertChangeLogs<double>(items, i => i.ValueDouble))
          {
            if (doubles.ChangedIndexedValues != null && doubles.ChangedIndexedValues[0] != null && doubles.ChangedIndexedValues[1] != null && doubles.ChangedIndexedValues[2] != null)
            {
              var geo = new GeoDataChangeLog();
              geo.InitWithDoubleChangeLogs(doubles);
              geo.ValidationTimestamp = doubles.ValidationTimestamp;
              geo.ValidationLoginUID = doubles.ValidationLoginUID;
              logs.Add(geo);
            }
          }
          break;
        case PropertyTypes.XML:
          logs.AddRange(ConvertChangeLogs<string>(items, i => new Tuple<bool, string>(i.ValueXML != null, i.ValueXML)));
          break;
        case PropertyTypes.String:
        case PropertyTypes.Text:
        case PropertyTypes.EncryptedText:
        case PropertyTypes.Code:
          List<PropertyValueChangeLog<string>> strings = ConvertChangeLogs<string>(items, i => new Tuple<bool, string>(i.ValueStr != null, i.ValueStr));
          if (metaProperty.MultiLanguage)
          {
            foreach (PropertyValueChangeLog<string> s in strings)
            {
              var ml = new MultiLanguageChangeLog();
              if (s.ChangedIndexedValues != null)
              {
                ml.InitWithStringChangeLogs(s);
              }
              else
              {
                ml.TimeStamp = s.TimeStamp;
                ml.ObjectVersion = s.ObjectVersion;
                ml.CyvivexSessionUID = s.CyvivexSessionUID;
              }
              ml.ValidationTimestamp = s.ValidationTimestamp;
              ml.ValidationLoginUID = s.ValidationLoginUID;
              logs.Add(ml);
            }
          }
          else
          {
            logs.AddRange(strings);
          }
          break;
        default:
          break;
      }

      for (int i = 0; i < logs.Count; i++)
      {
        logs[i].OriginProperty = originProperty;
        logs[i].Predecessor = i + 1 < logs.Count ? logs[i + 1] : null;
      }
      return logs.ToArray();
    }

    /// <summary>
    /// All changes of the property, newest first; empty when the object or the property is unknown.
    /// </summary>
    public virtual PropertyValueChangeLog[] GetChangeLogs(BaseClass content, string propertyName)
    {
      if (content == null || String.IsNullOrEmpty(propertyName) || content.MetaClass == null)
      {
        return new PropertyValueChangeLog[0];
      }
      MetaProperty metaProperty = content.MetaClass.GetMetaProperty(propertyName);
      if (metaProperty == null)
      {
        return new PropertyValueChangeLog[0];
      }
      if (!content.TryGetProperty(propertyName, out BaseProperty property))
      {
        property = null;
      }
      IPropertyChangeLogItem[] items = m_environment.CYVIVEXDataFactory().GetAllChangeLogs(content, propertyName);
      return ConvertChangeLogs(items, metaProperty, property);
    }

    /// <summary>
    /// The most recent change of the property, null when there is none.
    /// </summary>
    public virtual PropertyValueChangeLog LastChange(BaseClass content, string propertyName)
    {
      return GetChangeLogs(content, propertyName).FirstOrDefault();
    }

    /// <summary>
    /// This manager reads the logs when they are asked for and keeps no cache, so there is nothing to load in advance.
    /// </summary>
    public virtual void Preload(ViewCacheState state)
    {
    }
  }
}
