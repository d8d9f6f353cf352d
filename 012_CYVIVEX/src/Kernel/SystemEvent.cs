using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Kernel.Utility;

namespace CYVIVEX.Kernel
{
  /// <summary>
  /// A SystemEvent represents an occurred bussiness system state.
  /// </summary>
  public class SystemEvent : CYVIVEX.Content.ContentClass
  {

    /// <summary>
    /// Gibt den zuständigen MetaClass als Proxy zurück.
    /// </summary>
    /// <param name="environment">das CYVIVEX Environment.</param>
    /// <returns>zuständige MetaClass</returns>
    public static new MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
    {
      // Returns null when no environment is given; Create then passes null to IsDerivateOf.
      return environment == null ? null : environment.CYVIVEXDataFactory().MetaClass(METACLASS_UID);
    }

    /// <summary>
    /// Entscheidet, ob die MetaClass zu den System MetaClassen gehört.
    /// </summary>
    /// <param name="metaClass">zu inspizierende MetaClass.</param>
    /// <returns>Wahr, wenn zum System gehörend.</returns>
    internal static bool IsSystemMetaClass(MetaClass metaClass)
    {
      return metaClass != null && metaClass.UID.Equals(SystemEvent.METACLASS_UID);
    }

    /// <summary>
    /// UID der MetaClass
    /// </summary>
    public static Guid METACLASS_UID = new Guid("F584415C-5A23-4FD1-A013-EA9A90E7295C");

    /// <summary>
    /// Initialisiert eine neue Instanz der SystemEvent Klasse.
    /// </summary>
    /// <param name="type">zugrundeliegender Systemtyp.</param>
    /// <param name="level">Grad des Events.</param>
    /// <param name="descr">Beschreibung des Events.</param>
    /// <param name="owner">Bezugobjekt das das Event ausgelöst hat.</param>
    /// <returns>inkarnierter SystemEvent</returns>
    public static SystemEvent Create(MetaClass type, SystemEventLevel level, string descr, CYVIVEX.Content.ContentClass owner = null)
    {
      if (type == null) { throw new ArgumentNullException("type must not be null!"); }
      // Only MetaClasses derived from the SystemEvent MetaClass may be created through this
      // factory.
      if (!type.IsDerivateOf(SystemMetaClass(type.Environment)))
      {
        throw new ArgumentException("Invalid MetaClass type!");
      }
      
      // The sequence generator creates the content, so the SEQUENCE value and the owner link are
      // set before Level and Description.
      SequenceGenerator generator = new SequenceGenerator(type);
      SystemEvent result = (generator.CreateSequenceContent(owner) as SystemEvent);

      // A null result, or one that is not a SystemEvent, is logged as a warning and null is
      // returned instead of throwing.
      if (result != null)
      {
        result.Level = level;
        result.Description = descr;
        // Saved only after Level and Description are set, so the stored event already holds both.
        result.Save();
        return result;
      }

      CYVIVEXKernel.LogWarning(System.Reflection.MethodBase.GetCurrentMethod(), 22012, null, "System Event creation failed!");
      return null;
    }
    /// <summary>
    /// Scant alle Events die den gleichen Typ haben wie SystemEvent.
    /// Die Dauer beginnt mit dem angegebenen Zeitpunkt und umfasst die angege Dauer
    /// </summary>
    /// <param name="type">Typ des Systemevents</param>
    /// <param name="from">Startzeitpunkt</param>
    /// <param name="duration">Dauer</param>
    /// <returns>passende SystemEvents</returns>
    public static List<SystemEvent> Scan(MetaClass type, DateTime from, TimeSpan duration)
    {
      var result = new List<SystemEvent>();

      if (type != null)
      {
        Query scanner = Query.CreateTemporaryInstance(type.Environment, type);

        // Both bounds are inclusive. For example, from 10:00 with 5 minutes covers CTS 10:00
        // through 10:05.
        scanner.AddSearchCriterion<DateTime>("CTS", -1, from, QuerySearchItemOperator.GreaterAndEqualThan, true);
        DateTime target = from.Add(duration);
        // A negative duration puts the upper bound before the lower one, so nothing can match.
        scanner.AddSearchCriterion<DateTime>("CTS", -1, target, QuerySearchItemOperator.LowerAndEqualThan, true);

        try
        {
          // Results that are not SystemEvent instances are dropped by OfType.
          result.AddRange(scanner.Evaluate().OfType<SystemEvent>());
        }
        catch (Exception ex)
        {
          // Query failures are logged and an empty or partial list is returned, never thrown.
          CYVIVEXKernel.LogException(1170, null, ex);
        }
        return result;
      }

      return result;
    }

    /// <summary>
    /// Scant alle Events die den gleichen Typ haben wie dieser SystemEvent, vom Erstellungszeitpunkt minus Dauer bis zum Erstellungszeitpunkt, ohne diesen selbst
    /// </summary>
    /// <param name="duration">Dauer</param>
    /// <returns>passende Events</returns>
    public List<SystemEvent> GetSibling(TimeSpan duration)
    {
      // The window ends at this event's creation time. For example, created at 12:00 with 1 hour
      // scans 11:00 through 12:00 inclusive.
      var result = Scan(this.MetaClass, this.CreationTimeStamp.Subtract(duration), duration);
      // Removes this event from the result, since its own timestamp lies inside the window.
      result.Remove(this);
      return result;
    }

    /// <summary>
    /// gibt den Namen des Systemevent zurück: aus uhrsprungscontetnclass und einer mehrt8elligen daneben mit vorangenesten nullen.
    /// </summary>
    public override string Name
    {
      get
      {
        // The sequence is padded to at least eight digits. For example, Name "Event" with sequence
        // 42 gives "Event00000042".
        return string.Format("{0}{1:00000000}", this.MetaClass.Name, this.Sequence);
      }
      // The name is always derived from the MetaClass name and sequence, so assignments are
      // discarded.
      set
      {
        // schlucken r keine Funktion
      }
    }

    /// <summary>
    /// Beschreibung des Systemevents
    /// </summary>
    public override string Description
    {
      get
      {
        if (TryGetProperty("EVENT_DESCR", typeof(string), out var prop))
        {
          return ((CYVIVEX.Content.Property<string>)prop).Value;
        }
        return null;
      }
      set
      {
        if (this.TryGetProperty("EVENT_DESCR", typeof(string), out var prop))
        {
          ((CYVIVEX.Content.Property<string>)prop).Value = value;
        }
      }
    }

    /// <summary>
    /// Grad des Events
    /// </summary>
    public virtual SystemEventLevel Level
    {
      get
      {
        // A stored integer outside the enum range is reported as Undefined instead of being cast.
        if (TryGetProperty("LEVEL", typeof(int), out var prop)
          && Enum.IsDefined(typeof(SystemEventLevel), ((CYVIVEX.Content.Property<int>)prop).Value))
        {
          return (SystemEventLevel)((CYVIVEX.Content.Property<int>)prop).Value;
        }
        return SystemEventLevel.Undefined;
      }
      set
      {
        if (this.TryGetProperty("LEVEL", typeof(int), out var prop))
        {
          ((CYVIVEX.Content.Property<int>)prop).Value = (int)value;
        }
      }
    }

    /// <summary>
    /// Sequenznummer des Events
    /// </summary>
    public virtual int Sequence
    {
      // Read-only here; the value is taken as assigned by the sequence generator during Create.
      get
      {
        if (TryGetProperty("SEQUENCE", typeof(int), out var prop))
        {
          return ((CYVIVEX.Content.Property<int>)prop).Value;
        }
        return default(int);
      }
    }

    /// <summary>
    /// Bezugsobjekt des SystemEvents
    /// </summary>
    public virtual CYVIVEX.Content.ContentClass Owner
    {
      get
      {
        // Null when no owner was linked or the linked object is not a ContentClass.
        return GetLinkedObject("OWNER") as CYVIVEX.Content.ContentClass;
      }
    }

  }
}
