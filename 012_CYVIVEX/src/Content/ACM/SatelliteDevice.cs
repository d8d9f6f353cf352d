/*
 * Handles satellite device content objects. A static lookup resolves the satellite meta class from
 * the environment and loads a device by its ID. Instance members read and write the device status
 * as an Int32 system property, and query session objects whose satellite property holds this
 * device's UID. CreateNewCyvivexSession uses these pieces in order: it terminates the sessions
 * found by CurrentActiveSessions, then checks Status, and asks the environment for a new session
 * only when the device is Active. Lookup and session creation log exceptions and return null
 * instead of throwing.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Content.ACM
{
    public class SatelliteDevice : ContentClass
    {
        /// <summary>
        /// Returns null for a null environment instead of throwing, so callers such as
        /// GetSatelliteInstance test the result before using the environment further.
        /// </summary>
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            if (environment != null)
            {
                return environment.GetSystemMetaClass(SystemObjects.SATELLITE);
            }
            return null;
        }

        /// <summary>
        /// Yields null for a null or empty ID, a missing meta class, no match, or a first match of
        /// another type. Only the first entry of the result list is considered, so any further
        /// matches are ignored.
        /// </summary>
        public static SatelliteDevice GetSatelliteInstance(string satelliteID, CYVIVEXEnvironment environment)
        {
            try
            {
                if (!string.IsNullOrEmpty(satelliteID))
                {
                    MetaClass mClass = SystemMetaClass(environment);
                    if (mClass != null)
                    {
                        // The environment cannot be null here, because SystemMetaClass returns a
                        // meta class only for a non-null environment.
                        CYVIVEXClassList<ContentClass> schedulingCfgList = environment.CYVIVEXDataFactory().GetContentObjects(mClass, satelliteID);
                        if (schedulingCfgList.Count > 0)
                        {
                            if (schedulingCfgList[0] is SatelliteDevice)
                            {
                                return (SatelliteDevice)schedulingCfgList[0];
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure during the lookup is logged without a content object and becomes a
                // null result.
                CYVIVEXKernel.LogException((int)EID.ER_ID_172, null, ex);
            }
            return null;
        }
        /// <summary>
        /// The stored value is an Int32, and the getter maps it back by comparing it with the
        /// integer value of each DeviceStatus member.
        /// </summary>
        public virtual DeviceStatus Status
        {
            get
            {
                BaseProperty p = null;
                if (this.TryGetSystemProperty(SystemStrings.DEVICESTATUS, typeof(Property<Int32>), out p))
                {
                    Int32 status = ((Property<Int32>)p).Value;
                    // For example, a stored 3 returns the first enum member whose integer value is
                    // 3. A value that matches no member, or a missing property, gives Undefined.
                    foreach (DeviceStatus state in Enum.GetValues(typeof(DeviceStatus)))
                    {
                        if (Convert.ToInt32(state).Equals(status))
                            return state;
                    }
                }
                return DeviceStatus.Undefined;
            }
            set
            {
                // The setter resolves the property's system name first and writes the enum's
                // integer value. The result of TrySetPropertyValue is not checked, so a failed
                // write goes unnoticed.
                string deviceStatus = GetSystemName(SystemStrings.DEVICESTATUS);
                this.TrySetPropertyValue<Int32>(deviceStatus, Convert.ToInt32(value));
            }
        }

        public virtual bool IsActive()
        {
            return Status == DeviceStatus.Active;
        }

        /// <summary>Alle CYVIVEXSessions die zum aktuellen GerÃ¤t gehÃ¶ren
        /// </summary>
        public virtual CYVIVEXClassList<CYVIVEXSession> CyvivexSessions()
        {
            try
            {
                // Sessions are found through a temporary query over the session meta class,
                // filtered on the satellite property being equal to this device's UID.
                Query query = Query.CreateTemporaryInstance(Environment, CYVIVEXSession.SystemMetaClass(Environment));
                string satProp = null;
                // If the query cannot be created or the satellite system string is unknown,
                // control falls through to the empty list at the end.
                if (query != null && this.Environment.TryGetSystemString(SystemStrings.SATELLITE, out satProp))
                {
                    query.AddPropertyFilter(true, satProp, this.UID, false, "=", false);
                    CYVIVEXClassList<BaseClass> relevantDevices = query.Evaluate();
                    if (relevantDevices != null)
                    {
                        return relevantDevices.ConvertToCyvivexSessions();
                    }
                }
            }
            catch(Exception ex)
            {
                CYVIVEXKernel.LogException((int)EID.ER_ID_173, this, ex);
            }
            // Callers get a list here, never null, whether nothing matched or an exception was
            // logged.
            return new CYVIVEXClassList<CYVIVEXSession>();
        }

        /// <summary>Alle aktiven CYVIVEXSessions die zum aktuellen GerÃ¤t gehÃ¶ren
        /// </summary>
        public virtual CYVIVEXClassList<CYVIVEXSession> CurrentActiveSessions()
        {
            // Unlike CyvivexSessions, this returns null when the query or either system string is
            // unavailable, and exceptions are not caught here.
            Query query = Query.CreateTemporaryInstance(Environment, CYVIVEXSession.SystemMetaClass(Environment));
            string satProp, logoutTS;
            if (query != null && this.Environment.TryGetSystemString(SystemStrings.SATELLITE, out satProp) && this.Environment.TryGetSystemString(SystemStrings.LOGOUTTS, out logoutTS))
            {
                query.AddPropertyFilter(true, satProp, this.UID, false, "=", false);
                // Together with the satellite filter, this filter on the logout timestamp
                // property, with a null value and the fourth flag set, narrows the result to the
                // sessions counted as active.
                query.AddPropertyFilter(true, logoutTS, null, true, "=", false);
                CYVIVEXClassList<BaseClass> relevantDevices = query.Evaluate();
                if (relevantDevices != null)
                {
                    return relevantDevices.ConvertToCyvivexSessions();
                }
            }
            return null;
        }
        /// <summary>Alle aktiven CYVIVEXSessions des Ã¼bergebenen Logins auf diesem GerÃ¤t
        /// </summary>
        public virtual CYVIVEXClassList<CYVIVEXSession> CurrentActiveSessions(Login login)
        {
            // Sessions are matched against the given login with Login.Equals. A null login gives
            // an empty list.
            CYVIVEXClassList<CYVIVEXSession> activationDevices = new CYVIVEXClassList<CYVIVEXSession>();
            if (login != null)
            {
                CYVIVEXClassList<CYVIVEXSession> currentSessions = CurrentActiveSessions();
                foreach (CYVIVEXSession session in currentSessions)
                {
                    // Sessions that have no login are skipped.
                    if (session.Login != null && session.Login.Equals(login))
                        activationDevices.Add(session);
                }
            }
            return activationDevices;
        }
        /// <summary>Logout alle Sessions dieses Device. WÃ¤hlt anschlieÃŸend dieses Device als SatelliteDevice fÃ¼r das Ã¼bergebene Login aus
        /// </summary>
        public virtual CYVIVEXSession CreateNewCyvivexSession(Login login)
        {
            try
            {
                // The device's active sessions are terminated before the status check, so they end
                // even when the device turns out to be inactive and no new session is created.
                CYVIVEXClassList<CYVIVEXSession> activeSessions = CurrentActiveSessions();
                foreach (CYVIVEXSession session in activeSessions)
                {
                    session.Terminate();
                }

                if (Status == DeviceStatus.Active)
                {
                    // For a DomainLogin its domain name is passed; for any other login, an empty
                    // string. The device's Name identifies the device to the environment.
                    return Environment.CreateNewSession(login.LOGINNAME, login is DomainLogin ? ((DomainLogin)login).DOMAINNAME : "", Name, false, null);
                }
                else
                {
                    // An inactive device produces a warning and a null result rather than an
                    // exception.
                    CYVIVEXKernel.LogWarning(System.Reflection.MethodBase.GetCurrentMethod(), (int)IID.WA_ID_20175, this, $"Device ({Name}) is not active. Creation of session failed");
                }
            }
            catch(Exception ex)
            {
                CYVIVEXKernel.LogException((int)EID.ER_ID_174, this, ex);
            }
            return null;
        }
    }
}
