using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.Initialize
{
    /// <summary>
    /// Provides functionality to initialize the system settings from the data base.
    /// </summary>
    /// <version>Version 2.3.1, 05.07.2012</version>
    internal class SystemSettingsInitializer : IUBIKSystemInitializer
    {
        #region ------------ members -------------

        /// <summary>Gets or sets a reference to the used data factory instance.</summary>
        public SQLDataFactory Factory { get; set; }

        #endregion

        #region ------------ constructor --------------

        /// <summary>
        /// Create a new instance of the SystemSettingsInitializer class.
        /// </summary>
        /// <param name="factory">An instance of a SQLDataFactory.</param>
        public SystemSettingsInitializer(SQLDataFactory factory)
        {
            this.Factory = factory;
        }
        #endregion

        #region ------------ methods -------------

        /// <summary>
        /// Initializes the system settings and add them to the environment.
        /// </summary>
        /// <returns>Returns true if initialization was successful; otherwise false.</returns>
        protected virtual bool InitializeSystemSettings()
        {
            try
            {
                System.Data.Common.DbCommand hCommand = SystemDBCommandsProvider.SystemSettingsCommand(Factory);
                if (hCommand != null)
                {
                    using (System.Data.IDataReader dr = Factory.SqlProvider.ExecuteReader(hCommand))
                    {
                        while (dr.Read())
                        {
                            // Column 0 is the integer key and column 1 the optional value.
                            int sysSetting = dr.GetInt32(0);
                            string sysSetttingValue = null;
                            string sysSetttingSignature = null;
                            if (!dr.IsDBNull(1))
                            {
                                sysSetttingValue = dr.GetString(1);
                            }

                            // The settings command selects only two columns, so the FieldCount
                            // check keeps the signature null there.
                            if (dr.FieldCount > 2 && !dr.IsDBNull(2))
                            {
                                sysSetttingSignature = dr.GetString(2);
                            }

                            // A null value is passed on as null rather than skipped.
                            Factory.Environment.AddSystemSetting(sysSetting, sysSetttingValue, sysSetttingSignature);
                        }
                    }
                    return true;
                }
            }
            catch (Exception exc)
            {
                CYVIVEXKernel.LogException(ErrorCodes.ERROR_CYVIVEX_SYSTEMSETTINGSINITIALIZE_INITIALIZESYSTEMSETTINGS, this, exc);
            }
            return false;
        }

        /// <summary>
        /// Initializes the system strings and add them to the environment.
        /// </summary>
        /// <returns>Returns true if initialization was successful; otherwise false.</returns>
        protected virtual bool InitializeSystemStrings()
        {
            try
            {
                // No null check on the command, unlike InitializeSystemSettings; a null command
                // surfaces as a logged exception.
                DbCommand hCommand = SystemDBCommandsProvider.SystemStringsCommand(Factory);

                using (IDataReader dr = Factory.SqlProvider.ExecuteReader(hCommand))
                {
                    while (dr.Read())
                    {
                        int sysSetting = dr.GetInt32(0);
                        // A null value in column 1 throws, aborts the whole read and returns
                        // false.
                        string sysSetttingValue = dr.GetString(1);
                        bool primary = false;
                        // Column 2 is read as a boolean here, although the command selects the
                        // signature column.
                        if (!dr.IsDBNull(2))
                        {
                            primary = dr.GetBoolean(2);
                        }
                        Factory.Environment.AddSystemString(sysSetting, sysSetttingValue, primary);
                    }
                }
                return true;
            }
            catch (Exception exc)
            {
                CYVIVEXKernel.LogException(ErrorCodes.ERROR_CYVIVEX_SYSTEMSETTINGSINITIALIZE_INITIALIZESYSTEMSTRINGS, this, exc);
            }
            return false;
        }

        /// <summary>
        /// Overridable method that initializes the date/time value format.
        /// </summary>
        protected virtual void InitializeDateTimeFormat()
        {
            try
            {
                string format;
                // The factory keeps its existing format when the setting is missing.
                if (Factory.Environment.TryGetSystemSetting(SystemSettings.PLACEHOLDER_DATEANDTIME, out format))
                {
                    Factory.DataBaseDateFormatString = format;
                }
            }
            catch (Exception exc)
            {
                CYVIVEXKernel.LogException(ErrorCodes.ERROR_CYVIVEX_SYSTEMSETTINGSINITIALIZE_INITIALIZEDATETIMEFORMAT, this, exc);
            }
        }

        /// <summary>
        /// Overridable method that initializes the file path for swap files.
        /// </summary>
        protected virtual void InitializeFilePath()
        {
            try
            {
                string filePath;
                // Without a depot path setting the factory's FilePath stays unchanged.
                if (Factory.Environment.TryGetSystemSetting(SystemSettings.DEPOT_PATH, out filePath))
                {
                    Factory.FilePath = filePath;
                }
            }
            catch (Exception exc)
            {
                CYVIVEXKernel.LogException(ErrorCodes.ERROR_CYVIVEX_SYSTEMSETTINGSINITIALIZE_INITIALIZEFILEPATH, this, exc);
            }
        }

        /// <summary>
        /// Initializes the system settings and add them to the environment.
        /// </summary>
        /// <returns>Returns true if initialization was successful; otherwise false.</returns>
        public virtual bool Initialize()
        {
            // Date format and file path read from settings already loaded into the environment, so
            // settings must load first.
            if (this.InitializeSystemSettings())
            {
                //after SS are initialized: initialize factory specific system settings
                this.InitializeDateTimeFormat();
                this.InitializeFilePath();
                // The overall result depends on the strings; failures in the format or path steps
                // are only logged.
                return this.InitializeSystemStrings();
            }
            return false;
        }

        #endregion
    }
}
