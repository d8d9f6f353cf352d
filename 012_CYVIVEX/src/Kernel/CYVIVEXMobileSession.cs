/*
 * Keeps the client details of a mobile session, such as application, context, GPS data, device
 * model, OS version, manufacturer, satellite, login, client, versions and license, as named
 * properties on the underlying content object. Each getter reads its property and falls back to an
 * empty string or null when it is absent, and each setter passes the value to TrySetPropertyValue.
 * Validity watching is switched off, so the base StartWatchingValidity never starts a heartbeat
 * thread for these sessions. Terminate records the license expiry time and then runs the base
 * termination, which stamps the logout time and saves.
 */
using System;
using CYVIVEX.Content;
using CYVIVEX.Kernel;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Sessions for mobile deliveries
    /// </summary>
    public class CYVIVEXMobileSession : CYVIVEXSession
    {
        /// <summary>
        /// Hook to system meta class
        /// </summary>
        /// <param name="environment">environment</param>
        /// <returns>session meta class</returns>
        public new static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            // A null environment yields null through the conditional access. Because the method is
            // declared new, the mobile meta class is returned only when the call is made through
            // CYVIVEXMobileSession.
            return environment?.GetSystemMetaClass(SystemObjects.CYVIVEX_MOBILE_SESSION);
        }

        #region mobile application properties

        /// <summary>
        /// Getting and setting the application name of the mobile client
        /// </summary>
        public virtual String ApplicationName
        {
            get
            {
                // ApplicationName and ContextName return an empty string when no value is stored,
                // while the device properties further down return null, so callers have to check
                // for both cases.
                if (this.TryGetPropertyValue(SystemStrings.APP_NAME, out String appName))
                    return appName;
                else
                    return "";
            }
            set
            {
                this.TrySetPropertyValue(SystemStrings.APP_NAME, value);
            }
        }

        /// <summary>
        /// Subscriber context name, according to configuration in the mobile code.
        /// </summary>
        public virtual string ContextName
        {
            get
            {
                if (this.TryGetPropertyValue(SystemStrings.CONTEXT_NAME, out String ctxName))
                    return ctxName;
                else
                    return "";
            }
            set
            {
                this.TrySetPropertyValue(SystemStrings.CONTEXT_NAME, value);
            }
        }

        /// <summary>
        /// Accessing gps coordinates if availabe
        /// </summary>
        public virtual GeoInformation GEO
        {
            get
            {
                // Null when no geodata property is stored or it cannot be read as GeoInformation.
                if (this.TryGetPropertyValue(SystemStrings.GEODATA, out GeoInformation geo))
                    return geo;
                else
                    return null;
            }
            set
            {
                this.TrySetPropertyValue(SystemStrings.GEODATA, value);
            }
        }

        /// <summary>
        /// Overridden to be always false. Validity watching is not supported for mobile sessions.
        /// </summary>
        public override bool ValidityWatchingSupported { get { return false; } }


        /// <summary>
        /// Get mobile device model
        /// </summary>
        public virtual String Model
        {
            get
            {
                // The device properties use literal property keys rather than SystemStrings
                // entries, so a key's spelling here must match the stored property name exactly.
                if (this.TryGetPropertyValue("MODEL", out String s))
                    return s;
                else
                    return null;
            }
            set
            {
                this.TrySetPropertyValue("MODEL", value);
            }
        }

        /// <summary>
        /// Get mobile operating system version code
        /// </summary>
        public virtual String OSVersionCode
        {
            get
            {
                if (this.TryGetPropertyValue("OS_VERSION_CODE", out String s))
                    return s;
                else
                    return null;
            }
            set
            {
                this.TrySetPropertyValue("OS_VERSION_CODE", value);
            }
        }

        /// <summary>
        /// Get mobile device manufacturer
        /// </summary>
        public virtual String Manufacturer
        {
            get
            {
                if (this.TryGetPropertyValue("MANUFACTURER", out String s))
                    return s;
                else
                    return null;
            }
            set
            {
                this.TrySetPropertyValue("MANUFACTURER", value);
            }
        }

        /// <summary>
        /// Get device satellite ID
        /// </summary>
        public virtual String SatelliteID
        {
            get
            {
                // This String SatelliteID hides the base Guid? SatelliteID, which is taken from
                // the linked satellite object. Code that holds the session as a CYVIVEXSession
                // gets the Guid, and code that holds it as a CYVIVEXMobileSession gets the stored
                // string.
                if (this.TryGetPropertyValue("SATELLITE_ID", out String s))
                    return s;
                else
                    return null;
            }
            set
            {
                this.TrySetPropertyValue("SATELLITE_ID", value);
            }
        }


        /// <summary>
        /// overridden to get a correct logout timestamp
        /// </summary>
        /// <returns>success</returns>
        public override Boolean Terminate()
        {
            // The expiry is stamped before base.Terminate because the base stamps the logout time
            // and calls Save. Setting it afterwards would leave the change out of that save.
            LicenseExpireTimeStamp = DateTime.Now;
            return base.Terminate();
        }

        #endregion mobile application properties

        public virtual String LoginID
        {
            get
            {
                // Like SatelliteID, this String LoginID hides the base Guid? LoginID, which comes
                // from the linked Login. Which value a caller sees depends on the static type of
                // its reference.
                if (this.TryGetPropertyValue("LOGINNAME", out String s))
                    return s;
                else
                    return null;
            }
            set
            {
                this.TrySetPropertyValue("LOGINNAME", value);
            }
        }

        public virtual String ClientName
        {
            get
            {
                if (this.TryGetPropertyValue("CLIENT_NAME", out String s))
                    return s;
                else
                    return null;
            }
            set
            {
                this.TrySetPropertyValue("CLIENT_NAME", value);
            }
        }

        public virtual String KernelVersion
        {
            get
            {
                if (this.TryGetPropertyValue("KERNEL_VERSION", out String s))
                    return s;
                else
                    return null;
            }
            set
            {
                this.TrySetPropertyValue("KERNEL_VERSION", value);
            }
        }

        public virtual String CustomizingVersion
        {
            get
            {
                if (this.TryGetPropertyValue("CUSTOMIZING_VERSION", out String s))
                    return s;
                else
                    return null;
            }
            set
            {
                this.TrySetPropertyValue("CUSTOMIZING_VERSION", value);
            }
        }

        public virtual String LicenseKey
        {
            get
            {
                if (this.TryGetPropertyValue("LICENSE_KEY", out String s))
                    return s;
                else
                    return null;
            }
            set
            {
                this.TrySetPropertyValue("LICENSE_KEY", value);
            }
        }

        public virtual DateTime? LicenseExpireTimeStamp
        {
            get
            {
                // Null is returned when the property is missing, is not a Property<DateTime>, or
                // holds a null value.
                if (this.TryGetProperty("LICENSE_EXPIRE_TS", out BaseProperty prop))
                {
                    var ts = prop as CYVIVEX.Content.Property<DateTime>;
                    if ((ts != null) && (! ts.IsNull()))
                    {
                        return ts.Value;
                    }
                }
                return null;
            }
            set
            {
                // A null value is ignored, so this setter can replace an expiry but can never
                // clear one.
                if ( value.HasValue) // setting never takes effect if no time is given.
                {
                    // Only an existing property is written. If LICENSE_EXPIRE_TS is not present on
                    // the object, the assignment does nothing.
                    if (this.TryGetProperty("LICENSE_EXPIRE_TS", out BaseProperty prop))
                    {
                        var ts = prop as CYVIVEX.Content.Property<DateTime>;
                        // A stored property of another type is skipped without error, so the
                        // getter keeps returning null for it.
                        if (ts != null)
                        {
                            ts.Value = (DateTime)value;
                        }
                    }
                }
            }
        }

    }
}
