using System;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using CYVIVEX.Kernel.Utility;

namespace CYVIVEX.Kernel
{
  /// <summary>
  /// Content Class in write of logging and Debugging
  /// reperesent a event invoing by a service
  /// </summary>
  public class ServiceLogSystemEvent : SystemEvent
  {
    /// <summary>
    /// Gibt den zuständigen MetaClass als Proxy zurück.
    /// </summary>
    /// <param name="environment">das CYVIVEX Environment.</param>
    /// <returns>zuständige MetaClass</returns>
    public static new MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
    {
      // Returns null rather than throwing when no environment is given, so callers must check the
      // result before use.
      return environment == null ? null : environment.CYVIVEXDataFactory().MetaClass(METACLASS_UID);
    }

    /// <summary>
    /// Entscheidet, ob die MetaClass zu den System MetaClassen gehört.
    /// </summary>
    /// <param name="metaClass">zu inspizierende MetaClass.</param>
    /// <returns>Wahr, wenn zum System gehörend.</returns>
    internal static bool IsSystemMetaClass(MetaClass metaClass)
    {
      // Matches only this exact UID; a MetaClass derived from the service log class does not count
      // as the system one here.
      return metaClass != null && metaClass.UID.Equals(METACLASS_UID);
    }

    /// <summary>
    /// UID des Metaclaas:
    /// </summary>
    public static Guid METACLASS_UID = DeleteManagerUtility.SERVICE_LOG;

    #region Properties

    /// <summary>
    /// Duration of method call Indetifyer: "DURATION"
    /// </summary>
    public virtual int DURATION
    {
      get
      {
        // A missing or differently typed DURATION property reads as 0, so 0 cannot be told apart
        // from "not recorded".
        if (TryGetProperty("DURATION", typeof(int), out var prop))
        {
          return ((CYVIVEX.Content.Property<int>)prop).Value;
        }
        return default(int);
      }
      set
      {
        // Setting is silently ignored when the MetaClass does not define DURATION; the same holds
        // for every setter below.
        if (this.TryGetProperty("DURATION", typeof(int), out var prop))
        {
          ((CYVIVEX.Content.Property<int>)prop).Value = value;
        }
      }
    }

    /// <summary>
    /// Servicie Endpoint of request : "ENDPOINT"
    /// </summary>
    public virtual string ENDPOINT
    {
      get
      {
        // Null is returned both for an absent ENDPOINT property and for a stored null value.
        if (TryGetProperty("ENDPOINT", typeof(string), out var prop))
        {
          return ((CYVIVEX.Content.Property<string>)prop).Value;
        }
        return default(string);
      }
      set
      {
        if (this.TryGetProperty("ENDPOINT", typeof(string), out var prop))
        {
          ((CYVIVEX.Content.Property<string>)prop).Value = value;
        }
      }
    }


    /// <summary>
    /// error of method call: ERROR
    /// </summary>
    public virtual string ERROR
    {
      get
      {
        if (TryGetProperty("ERROR", typeof(string), out var prop))
        {
          return ((CYVIVEX.Content.Property<string>)prop).Value;
        }
        return default(string);
      }
      set
      {
        if (this.TryGetProperty("ERROR", typeof(string), out var prop))
        {
          ((CYVIVEX.Content.Property<string>)prop).Value = value;
        }
      }
    }


    /// <summary>
    /// method header of method call: METHOD_HEADER
    /// </summary>
    public virtual string METHODHEADER
    {
      get
      {
        if (TryGetProperty("METHOD_HEADER", typeof(string), out var prop))
        {
          return ((CYVIVEX.Content.Property<string>)prop).Value;
        }
        return default(string);
      }
      set
      {
        if (this.TryGetProperty("METHOD_HEADER", typeof(string), out var prop))
        {
          ((CYVIVEX.Content.Property<string>)prop).Value = value;
        }
      }
    }


    /// <summary>
    /// method custom name of method call: METHODNAME
    /// </summary>
    public virtual string METHODNAME
    {
      get
      {
        if (TryGetProperty("METHODNAME", typeof(string), out var prop))
        {
          return ((CYVIVEX.Content.Property<string>)prop).Value;
        }
        return default(string);
      }
      set
      {
        if (this.TryGetProperty("METHODNAME", typeof(string), out var prop))
        {
          ((CYVIVEX.Content.Property<string>)prop).Value = value;
        }
      }
    }

    /// <summary>
    /// method parameter of method call: METHODPARAMETER
    /// </summary>
    public virtual string METHODPARAMETER
    {
      get
      {
        if (TryGetProperty("METHODPARAMETER", typeof(string), out var prop))
        {
          return ((CYVIVEX.Content.Property<string>)prop).Value;
        }
        return default(string);
      }
      set
      {
        if (this.TryGetProperty("METHODPARAMETER", typeof(string), out var prop))
        {
          ((CYVIVEX.Content.Property<string>)prop).Value = value;
        }
      }
    }

    /// <summary>
    /// method parameter of method call: METHODQUERYPARAMETER
    /// </summary>
    public virtual string METHODQUERYPARAMETER
    {
      get
      {
        if (TryGetProperty("METHODQUERYPARAMETER", typeof(string), out var prop))
        {
          return ((CYVIVEX.Content.Property<string>)prop).Value;
        }
        return default(string);
      }
      set
      {
        if (this.TryGetProperty("METHODQUERYPARAMETER", typeof(string), out var prop))
        {
          ((CYVIVEX.Content.Property<string>)prop).Value = value;
        }
      }
    }


    /// <summary>
    /// Is the result of methodcall: "OK"?
    /// </summary>
    public virtual bool OK
    {
      get
      {
        // An absent OK property reads as false, the same as a recorded failure.
        return this.TryGetProperty("OK", typeof(bool), out var prop) && ((CYVIVEX.Content.Property<bool>)prop).Value;
      }
      set
      {
        if (this.TryGetProperty("OK", typeof(bool), out var prop))
        {
          ((CYVIVEX.Content.Property<bool>)prop).Value = value;
        }
      }
    }

    /// <summary>
    /// method response of method call: RESPONSE
    /// </summary>
    public virtual string RESPONSE
    {
      get
      {
        if (TryGetProperty("RESPONSE", typeof(string), out var prop))
        {
          return ((CYVIVEX.Content.Property<string>)prop).Value;
        }
        return default(string);
      }
      set
      {
        if (this.TryGetProperty("RESPONSE", typeof(string), out var prop))
        {
          ((CYVIVEX.Content.Property<string>)prop).Value = value;
        }
      }
    }

    /// <summary>
    /// status code method call: "STATUSCODE"
    /// </summary>
    public virtual int STATUSCODE
    {
      get
      {
        // Reads the property named "STATUSCODE", which is a different key from "STATUS_CODE" used
        // in AutoDeletionAllowed.
        if (TryGetProperty("STATUSCODE", typeof(int), out var prop))
        {
          return ((CYVIVEX.Content.Property<int>)prop).Value;
        }
        return default(int);
      }
      set
      {
        if (this.TryGetProperty("STATUSCODE", typeof(int), out var prop))
        {
          ((CYVIVEX.Content.Property<int>)prop).Value = value;
        }
      }
    }

    /// <summary>
    /// gets the creation timestamp: "CTS"
    /// </summary>
    public virtual DateTime CTS
    {
      get
      {
        // A missing CTS yields DateTime.MinValue, which sorts before every real timestamp.
        if (TryGetProperty("CTS", typeof(DateTime), out var prop))
        {
          return ((CYVIVEX.Content.Property<DateTime>)prop).Value;
        }
        return default(DateTime);
      }
      set
      {
        if (this.TryGetProperty("CTS", typeof(DateTime), out var prop))
        {
          ((CYVIVEX.Content.Property<DateTime>)prop).Value = value;
        }
      }
    }

    #endregion

    /// <summary>
    /// defines if the result of the service call is autmatical deletable:
    /// for status 200/201 deletable only if the response contains a body,
    /// for status 202/204 or a missing status always deletable, otherwise not
    /// </summary>
    public override bool AutoDeletionAllowed()
    {
      // Becomes true only when the response holds a non-empty bracketed body.
      bool flag = false;
      // Captures the text after an opening brace or bracket up to the next closing one. For
      // example, "{a:1}" yields "a:1" and sets the flag, while "{}" or "[]" yield an empty match
      // and leave it false.
      Regex regex = new Regex("(?<=\\{|\\[)[^}]*(?=\\}|\\])");
      if (TryGetPropertyValue<string>("RESPONSE", out string responseString))
      {
        // A null response skips matching and leaves the flag false, so a 200 or 201 with no
        // response is not deletable.
        if (responseString != null)
        {
          MatchCollection matchCollection = regex.Matches(responseString);
          // A response without any brackets produces an empty collection, so the flag stays false.
          if (matchCollection != null)
          {
            foreach (Match match in matchCollection)
            {
              if (!string.IsNullOrEmpty(match.Value))
              {
                flag = true;
                break;
              }
            }
          }
        }
      }
      // When "STATUS_CODE" cannot be read, the switch is skipped and the entry counts as
      // deletable.
      if (TryGetPropertyValue<int>("STATUS_CODE", out int statusCode))
      {
        switch (statusCode)
        {
          // 200 and 201 are deletable only when a response body was found.
          case 200: return flag;
          case 201: return flag;
          // 202 and 204 are deletable whatever the response holds.
          case 204: return true;
          case 202: return true;
          // Every other code, errors included, keeps the entry.
          default: return false;
        }
      }
      return true;
    }
  }
}
