using System;

namespace CYVIVEX.Kernel
{
  /// <summary>
  /// A system event recording a refused login: why it was refused and who tried from where.
  /// </summary>
  public class LoginEvent : SystemEvent
  {
    /// <summary>
    /// UID der MetaClass
    /// </summary>
    public static new Guid METACLASS_UID = new Guid("36902ecc-eb0c-47fd-928e-1f3f069701c3");

    public static new MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
    {
      return environment == null ? null : environment.CYVIVEXDataFactory().MetaClass(METACLASS_UID);
    }

    internal static new bool IsSystemMetaClass(MetaClass metaClass)
    {
      return metaClass != null && metaClass.UID.Equals(METACLASS_UID);
    }

    /// <summary>
    /// The reason, in the order it is decided: unknown login, unknown device, locked device, wrong password.
    /// </summary>
    public static LoginEventStatus EvaluateStatus(bool passwordFailed, bool invalidLogin, bool invalidDevice, bool deviceLocked)
    {
      if (invalidLogin) return LoginEventStatus.InvalidLogin;
      if (invalidDevice) return LoginEventStatus.InvalidDevice;
      if (deviceLocked) return LoginEventStatus.DeviceLocked;
      if (passwordFailed) return LoginEventStatus.InvalidPassword;
      return LoginEventStatus.Undefined;
    }

    /// <summary>
    /// Creates and saves the event for a refused login; null when the meta class is not available.
    /// </summary>
    public static LoginEvent Create(CYVIVEXEnvironment environment, bool passwordFailed, bool invalidLogin, bool invalidDevice, bool deviceLocked, SessionDetails information)
    {
      MetaClass type = SystemMetaClass(environment);
      if (type == null)
      {
        return null;
      }
      LoginEventStatus status = EvaluateStatus(passwordFailed, invalidLogin, invalidDevice, deviceLocked);
      LoginEvent result = SystemEvent.Create(type, SystemEventLevel.Warning, "Login refused: " + status) as LoginEvent;
      if (result != null)
      {
        result.Status = status;
        if (information != null)
        {
          result.TrySetPropertyValue("LOGINNAME", information.GetLoginID());
          if (information is LoginDetails details)
          {
            result.TrySetPropertyValue("DOMAINNAME", details.DomainName);
          }
          result.TrySetPropertyValue("SATELLITE_ID", information.SatelliteName);
          result.TrySetPropertyValue("OSTYPE", (int)information.OsType);
          result.TrySetPropertyValue("CONTEXTNAME", information.Context);
          result.TrySetPropertyValue("APPLICATIONNAME", information.Application);
          if (information.Geo != null)
          {
            result.TrySetPropertyValue("GEO", information.Geo);
          }
        }
        result.Save();
      }
      return result;
    }

    public virtual LoginEventStatus Status
    {
      get
      {
        if (TryGetPropertyValue("STATUS", out int value) && Enum.IsDefined(typeof(LoginEventStatus), value))
        {
          return (LoginEventStatus)value;
        }
        return LoginEventStatus.Undefined;
      }
      set
      {
        TrySetPropertyValue("STATUS", (int)value);
      }
    }
  }
}
