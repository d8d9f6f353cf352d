using System;
using System.ComponentModel;
using static CYVIVEX.Format.TypeConverters;

namespace CYVIVEX.Kernel.ChangeLog
{
  /// <summary>
  /// Base for all change logs; keeps version and session data so they survive erasing the property.
  /// </summary>
  [TypeConverter(typeof(PropertyValueChangeLogConverter))]
  public class PropertyValueChangeLog
  {
    /// <summary>
    /// to store the _objectVersion of this object even
    /// after erasing the property
    /// </summary>
    protected int m_objectVersion;

    /// <summary>
    /// to store the CyvivexSession of this object, even
    /// after erasing the property
    /// </summary>
    protected IUBIKSession m_cyvivexSession;

    /// <summary>
    /// to store the CyvivexSession UID of this object
    /// </summary>
    protected Guid? m_cyvivexSessionUid;

    /// <summary>
    /// Stores the predecessor (of the same type) of this ChangeLog
    /// </summary>
    internal virtual PropertyValueChangeLog Predecessor { get; set; }

    /// <summary>
    /// Stores the origin property corresponding to the changelog
    /// </summary>
    internal virtual BaseProperty OriginProperty { get; set; }

    /// <summary>
    /// Stores the <see cref="BaseClass.ObjectVersion"/> value. If the property is erased, stored
    /// ObjectVerson is returned.
    /// </summary>
    public virtual int ObjectVersion
    {
      get
      {
        return m_objectVersion;
      }
      internal set
      {
        m_objectVersion = value;
      }
    }

    /// <summary>
    /// Returns the origin _timestamp of this value
    /// </summary>
    public virtual DateTime TimeStamp { get; set; }

    /// <summary>
    /// Stores the <see cref="BaseClass.BO_OWNER"/>. If the property is erased, the stored value is returned.
    /// </summary>
    internal Guid? CyvivexSessionUID { get; set; }

    [TypeConverter(typeof(BaseClassConverter))]
    /// <summary>
    /// Returns the <see cref="BaseClass.BO_OWNER"/> of the object. If the property is erased, the
    /// stored value is returned.
    /// </summary>
    public virtual IUBIKSession CyvivexSession
    {
      get
      {
        // Loaded lazily once, and a failed lookup is retried on every get.
        if (m_cyvivexSession == null)
        {
          // Both a session uid and an origin property are needed, since the environment is reached
          // through the origin property.
          if (CyvivexSessionUID.HasValue && OriginProperty != null)
          {
            MetaClass userMetaClass = CYVIVEXSession.SystemMetaClass(myEnvironment());
            if (userMetaClass != null)
            {
              object obj = myEnvironment().CYVIVEXDataFactory().GetBaseObject(userMetaClass, CyvivexSessionUID.Value);
              if (obj != null)
              {
                if (obj is CYVIVEXSession)
                {
                  m_cyvivexSession = (CYVIVEXSession)obj;
                }
              }
            }
          }
        }
        return m_cyvivexSession;
      }
    }

    private CYVIVEXEnvironment myEnvironment()
    {
      // Throws if OriginProperty or its owner is null.
      return this.OriginProperty.Owner.Environment;
    }

    public virtual DateTime? ValidationTimestamp { get; set; }

    public virtual Guid? ValidationLoginUID { get; set; }

    [TypeConverter(typeof(BaseClassConverter))]
    public virtual Login ValidationLogin
    {
      get
      {
        // Looked up on every get, with no cache, unlike CyvivexSession.
        if (ValidationLoginUID.HasValue)
        {
          // Needs OriginProperty set whenever ValidationLoginUID has a value.
          BaseClass validationLogin = myEnvironment().CYVIVEXDataFactory().GetBaseObject(Login.SystemMetaClass(myEnvironment()), ValidationLoginUID.Value);
          if (validationLogin != null)
          {
            if ((validationLogin) is Login)
            {
              return (Login)((object)validationLogin);
            }
          }
        }

        return null;
      }
    }
  }

  /// <summary>
  /// Typed change log; one entry can hold a primary value, per-index values, or both.
  /// </summary>
  public class PropertyValueChangeLog<T> : PropertyValueChangeLog
  {
    /// <summary>
    /// shows if the value of this property has been changed (false only the _index has been changed)
    /// </summary>
    private bool m_primaryValueChanged;

    protected T m_changedTo;

    protected ChangedValue<T>[] m_changedIndexedValues;

    /// <summary>
    /// Stores an array of changed value of type T. This array is used only for Array and Collection and
    /// contains if this property has been changed a changed status for all objects inside the property
    /// </summary>
    public virtual ChangedValue<T>[] ChangedIndexedValues
    {
      get { return m_changedIndexedValues; }
      set { m_changedIndexedValues = value; }
    }

    /// <summary>
    /// Gets whether the primary value changed or not
    /// </summary>
    public virtual bool PrimaryValueChanged
    {
      get
      {
        return m_primaryValueChanged;
      }
    }

    /// <summary>
    /// Gets whether there is a changed from value or not.
    /// </summary>
    public virtual bool HasChangedFrom
    {
      get
      {
        // True if any earlier log of the same type set a primary value; index-only logs are
        // skipped.
        bool fromFound = false;
        PropertyValueChangeLog<T> parent = Predecessor as PropertyValueChangeLog<T>;
        while (!fromFound && parent != null)
        {
          fromFound = parent.PrimaryValueChanged;

          parent = parent.Predecessor as PropertyValueChangeLog<T>;
        }

        return fromFound;
      }
    }

    /// <summary>
    /// Stores the from value of the changed property
    /// </summary>
    public virtual T ChangedFrom
    {
      get
      {
        T changedFrom;
        changedFrom = default(T);
        bool fromFound = false;
        PropertyValueChangeLog<T> parent = Predecessor as PropertyValueChangeLog<T>;
        while (!fromFound && parent != null)
        {
          // Assignment is intended: it records the flag and stops the walk at the nearest log with
          // a primary value.
          if (fromFound = parent.PrimaryValueChanged)
          {
            changedFrom = parent.ChangedTo;
          }

          parent = parent.Predecessor as PropertyValueChangeLog<T>;
        }

        return changedFrom;
      }
    }

    /// <summary>
    /// Stores the target value of the changed property
    /// </summary>
    public virtual T ChangedTo
    {
      get
      {
        return m_changedTo;
      }
      set
      {
        // Setting ChangedTo, even to default(T), marks the primary value as changed.
        m_primaryValueChanged = true;
        m_changedTo = value;
      }
    }

    /// <summary>
    /// inert the changedValue which ocurred during set operation (immutable property)
    /// </summary>
    /// <param name="value">value of  the change</param>
    /// <param name="index">index of the element which has been changed. If ist -1, the property has been changed</param>
    internal virtual void AddLogEntry(T value, int index)
    {
      // Index -1 means the whole property; other indexes address elements.
      if (index == -1)
      {
        m_primaryValueChanged = true;
        m_changedTo = value;
      }
      else
      {
        if (m_changedIndexedValues == null)
        {
          // Sized for ten elements, so an index below -1 or above 9 throws
          // IndexOutOfRangeException.
          this.m_changedIndexedValues = new ChangedValue<T>[10];
        }

        if (m_changedIndexedValues[index] == null)
        {
          m_changedIndexedValues[index] = new ChangedValue<T>(this);
        }

        m_changedIndexedValues[index].Index = index;
        m_changedIndexedValues[index].Owner = this;
        // A repeated index overwrites the earlier value for that element.
        m_changedIndexedValues[index].ChangedTo = value;
      }
    }

    public override string ToString()
    {
      string result;
      if (m_primaryValueChanged)
      {
        if (this.HasChangedFrom)
          result = $"[{this.ChangedFrom}] => [{this.ChangedTo}]  (at {this.TimeStamp.ToLocalTime()})";
        else
          result = $"No value  => [{this.ChangedTo}]  (at {this.TimeStamp.ToLocalTime()})";
      }
      else
      {
        result = $"Only index value changes (at {this.TimeStamp.ToLocalTime()})";
      }
      return result;
    }
  }
}
