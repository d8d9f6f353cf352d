/*
 * Reads typed values from the application's appSettings and keeps them in one dictionary per type,
 * plus a shared list of names that were missing or failed to parse. Each public Get* method takes
 * cacheLocker, calls the matching TryGetSetting* method and returns the caller's default when that
 * fails. Each TryGetSetting* method looks in its own cache first, then in the undefined list, and
 * only then reads ConfigurationManager.AppSettings. Once a name is cached or marked undefined, the
 * configuration is not read for it again. GetDataProviderSettings builds connection settings from
 * these getters and pairs each authentication value with its content counterpart.
 */
namespace CYVIVEX.WebClient.Config
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;

    using CYVIVEX.DataProvider;
    using CYVIVEX.Library.Interfaces;

    public static class WebConfigHelper
    {
        /// <summary>
        /// Taken by each Get* wrapper around its whole lookup, so the wrapper's cache check,
        /// configuration read and cache insert run as one step.
        /// </summary>
        private static object cacheLocker = new object();
        private static Dictionary<string, int> intCache = new Dictionary<string, int>();
        private static Dictionary<string, string> stringCache = new Dictionary<string, string>();
        private static Dictionary<string, bool> boolCache = new Dictionary<string, bool>();
        private static Dictionary<string, Double> doubleCache = new Dictionary<string, Double>();

        /// <summary>
        /// Holds names that were absent or did not parse for the type asked. It is one list for all
        /// four types and is checked after the type's own cache. A name recorded here by one typed
        /// lookup therefore makes later lookups of other types return false, unless that type had
        /// already cached it.
        /// </summary>
        private static List<string> undefinedSettings = new List<string>();

        /// <summary>
        /// Gets the integer.
        /// </summary>
        /// <param name="settingName">Name of the setting.</param>
        /// <param name="defaultValue">Der Rückgabewert, falls der Inhalt nicht gefunden wird.</param>
        /// <returns>Der ausgelesene Wert</returns>
        public static int GetInteger(string settingName, int defaultValue = 0)
        {
            lock (cacheLocker)
            {
                int result;
                if (WebConfigHelper.TryGetSettingInt(settingName, out result))
                {
                    return result;
                }

                return defaultValue;
            }
        }

        public static double GetDouble(string settingName, double defaultValue = 0)
        {
            lock (cacheLocker)
            {
                double result;
                if (WebConfigHelper.TryGetSettingDouble(settingName, out result))
                {
                    return result;
                }

                return defaultValue;
            }
        }
        /// <summary>
        /// Gets the bool.
        /// </summary>
        /// <param name="settingName">Name of the setting.</param>
        /// <param name="defaultValue">Der Rückgabewert, falls der Inhalt nicht gefunden wird.</param>
        /// <returns>Der ausgelesene Wert</returns>
        public static bool GetBool(string settingName, bool defaultValue = false)
        {
            lock (cacheLocker)
            {
                bool result;
                if (WebConfigHelper.TryGetSettingBool(settingName, out result))
                {
                    return result;
                }

                return defaultValue;
            }
        }

        /// <summary>
        /// Gets the string.
        /// </summary>
        /// <param name="settingName">Name of the setting.</param>
        /// <param name="defaultValue">Der Rückgabewert, falls der Inhalt nicht gefunden wird.</param>
        /// <returns>Der ausgelesene Wert</returns>
        public static string GetString(string settingName, string defaultValue = null)
        {
            lock (cacheLocker)
            {
                string result;
                if (WebConfigHelper.TryGetSettingString(settingName, out result))
                {
                    return result;
                }

                return defaultValue;
            }
        }

        /// <summary>
        /// Gets the string localized.
        /// </summary>
        /// <param name="settingName">Name of the setting.</param>
        /// <param name="language">The language.</param>
        /// <param name="defaultValue">Der Rückgabewert, falls der Inhalt nicht gefunden wird.</param>
        /// <returns>Der ausgelesene Wert</returns>
        public static string GetStringLocalized(string settingName, string language, string defaultValue = null)
        {
            lock (cacheLocker)
            {
                string result;
                if (WebConfigHelper.TryGetSettingString(settingName, out result))
                {
                    // The value is a list of entries separated by ';', each written as a language
                    // prefix, a backslash and the text. An entry matches when the language starts
                    // with its prefix, compared case-sensitively, and the first match wins. For
                    // example, with the value "de\Hallo;en\Hello" and language "en-US", "de" is
                    // skipped and "en" matches, so "Hello" is returned. Entries without a
                    // backslash are skipped, and any text after a second backslash is not
                    // returned.
                    string[] parts = result.Split(';');
                    foreach (var part in parts)
                    {
                        string[] subText = part.Split('\\');
                        if (subText.Length > 1 && language.Substring(0, subText[0].Length).Equals(subText[0]))
                        {
                            return subText[1];
                        }
                    }
                }

                return defaultValue;
            }
        }

        /// <summary>
        /// Gets the guid.
        /// </summary>
        /// <param name="settingName">Name of the setting.</param>
        /// <param name="defaultValue">Der Rückgabewert, falls der Inhalt nicht gefunden wird.</param>
        /// <returns>Der ausgelesene Wert</returns>
        public static Guid? GetGuid(string settingName, Guid? defaultValue = null)
        {
            lock (cacheLocker)
            {
                string result;
                Guid inner;
                // A setting that exists but is blank or is not a GUID gives the default just like
                // a missing one, although the blank or invalid text still stays in the string
                // cache.
                if (WebConfigHelper.TryGetSettingString(settingName, out result) &&!string.IsNullOrWhiteSpace(result) && Guid.TryParse(result, out inner))
                {
                    return inner;
                }

                return defaultValue;
            }
        }

        /// <summary>
        /// Gets the strings.
        /// </summary>
        /// <param name="settingName">Name of the setting.</param>
        /// <param name="separator">The seperator.</param>
        /// <returns>Der ausgelesene Wert</returns>
        public static string[] GetStrings(string settingName, char separator = ';')
        {
            // A missing setting becomes "", which Split turns into a one-element array holding an
            // empty string, never an empty array. GetString takes the lock itself, so none is
            // taken here.
            return GetString(settingName, "").Split(separator);
        }

        /// <summary>
        /// Gets the bool by greater zero.
        /// </summary>
        /// <param name="settingName">Name of the setting.</param>
        /// <param name="defaultValue">Der Rückgabewert, falls der Inhalt nicht gefunden wird.</param>
        /// <returns>Der ausgelesene Wert</returns>
        public static bool GetTrueByGreaterZero(string settingName, bool defaultValue)
        {
            lock (cacheLocker)
            {
                bool value;
                // Uses the same parsing as GetBool: besides "true" and "false", any non-zero
                // integer counts as true, so "-1" yields true and "0" yields false.
                if (WebConfigHelper.TryGetSettingBool(settingName, out value))
                {
                    return value;
                }

                return defaultValue;
            }
        }

        /// <summary>
        /// Trys the get setting int.
        /// </summary>
        /// <param name="settingName">Name of the setting.</param>
        /// <param name="value">The value.</param>
        /// <returns>Der ausgelesene Wert</returns>
        public static bool TryGetSettingInt(string settingName, out int value)
        {
            if (WebConfigHelper.intCache.ContainsKey(settingName))
            {
                value = WebConfigHelper.intCache[settingName];
                return true;
            }

            if (WebConfigHelper.undefinedSettings.Contains(settingName))
            {
                value = 0;
                return false;
            }

            value = 0;
            var result = ConfigurationManager.AppSettings[settingName];
            // A blank value, or one that int.TryParse rejects such as "12a" or a number outside
            // the Int32 range, is recorded as undefined, and value is left at 0.
            if (!string.IsNullOrWhiteSpace(result) && int.TryParse(result, out value))
            {
                WebConfigHelper.intCache.Add(settingName, value);
                return true;
            }

            WebConfigHelper.undefinedSettings.Add(settingName);
            return false;
        }

        public static bool TryGetSettingDouble(string settingName, out double value)
        {
            if (WebConfigHelper.doubleCache.ContainsKey(settingName))
            {
                value = WebConfigHelper.doubleCache[settingName];
                return true;
            }

            if (WebConfigHelper.undefinedSettings.Contains(settingName))
            {
                value = 0;
                return false;
            }

            value = 0;
            var result = ConfigurationManager.AppSettings[settingName];
            // double.TryParse is called without a culture argument, so the current culture decides
            // whether "1.5" or "1,5" parses. A blank or rejected value is recorded as undefined
            // with value left at 0.
            if (!string.IsNullOrWhiteSpace(result) && double.TryParse(result, out value))
            {
                WebConfigHelper.doubleCache.Add(settingName, value);
                return true;
            }

            WebConfigHelper.undefinedSettings.Add(settingName);
            return false;
        }
        /// <summary>
        /// Trys the get setting string.
        /// </summary>
        /// <param name="settingName">Name of the setting.</param>
        /// <param name="value">The value.</param>
        /// <returns>Der ausgelesene Wert</returns>
        public static bool TryGetSettingString(string settingName, out string value)
        {
            if (WebConfigHelper.stringCache.ContainsKey(settingName))
            {
                value = WebConfigHelper.stringCache[settingName];
                return true;
            }

            if (WebConfigHelper.undefinedSettings.Contains(settingName))
            {
                value = null;
                return false;
            }

            // Unlike the numeric and bool lookups, any non-null value counts here, so an empty or
            // whitespace entry is cached and reported as found. Only a key absent from appSettings
            // is marked undefined.
            value = ConfigurationManager.AppSettings[settingName];
            if (value != null)
            {
                WebConfigHelper.stringCache.Add(settingName, value);
                return true;
            }

            WebConfigHelper.undefinedSettings.Add(settingName);
            return false;
        }
        /// <summary>
        /// Trys the get setting bool.
        /// </summary>
        /// <param name="settingName">Name of the setting.</param>
        /// <param name="value">The value.</param>
        /// <returns>Der ausgelesene Wert</returns>
        public static bool TryGetSettingBool(string settingName, out bool value)
        {
            if (WebConfigHelper.boolCache.ContainsKey(settingName))
            {
                value = WebConfigHelper.boolCache[settingName];
                return true;
            }

            if (WebConfigHelper.undefinedSettings.Contains(settingName))
            {
                value = false;
                return false;
            }

            value = false;
            var result = ConfigurationManager.AppSettings[settingName];
            if (!string.IsNullOrWhiteSpace(result))
            {
                int intRes = 0;
                // true.ToString() is "True", and the comparison ignores case, so "true", "TRUE"
                // and "True" all match.
                if (string.Equals(result, true.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    WebConfigHelper.boolCache.Add(settingName, true);
                    value = true;
                    return true;
                }

                if (string.Equals(result, false.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    WebConfigHelper.boolCache.Add(settingName, false);
                    value = false;
                    return true;
                }

                // Any other text must parse as an integer: "0" gives false, and any other number,
                // such as "2" or "-1", gives true. Text such as "yes" falls through and is marked
                // undefined.
                if (int.TryParse(result, out intRes))
                {
                    value = intRes != 0;
                    WebConfigHelper.boolCache.Add(settingName, value);
                    return true;
                }
            }

            WebConfigHelper.undefinedSettings.Add(settingName);
            return false;
        }

        /// <summary>
        ///     Get a suitable set of data provider settings from web.settings
        /// </summary>
        /// <returns>A valid data provider setting</returns>
        public static DataProviderSettings GetDataProviderSettings()
        {
            // Each auth/content pair falls back crosswise: its own key first, then the partner
            // key, then a fixed default. For example, with only service:ContentPort set to 8080,
            // AuthPort and ContentPort both become 8080. The inner getter is evaluated as an
            // argument even when the outer key exists, so both names end up cached or marked
            // undefined.
            DataProviderSettings settings = new DataProviderSettings
                                                {
                                                    AuthPort = GetInteger("service:USAMPort", GetInteger("service:ContentPort", 777)),
                                                    AuthServer = GetString("service:USAMAddress", GetString("service:ContentAddress", "203.0.113.10")),
                                                    ContentPort = GetInteger("service:ContentPort", GetInteger("service:USAMPort", 777)),
                                                    ContentProtocol = GetString("service:ContentProtocol", GetString("service:AuthProtocol", "https")),
                                                    AuthProtocol = GetString("service:AuthProtocol", GetString("service:ContentProtocol", "https")),
                                                    ContentServer = GetString("service:ContentAddress", GetString("service:USAMAddress", "203.0.113.10")),
                                                    Application = GetString("service:Application"),
                                                    AuthService = GetString("service:USAMServicePath"),
                                                    ContentService = GetString("service:ContentServicePath"),
                                                    Context = GetString("service:Context"),
                                                    ConnectionTimeOut = GetInteger("service:ConnectionTimeOut", 300),
                                                };
            
            // endings[i] pairs with replacements[i]. The loops below use the position in one array
            // to index the other, so both arrays must keep the same length and order.
            var endings = new string[] { "/CONTENT/UBIKCONTENT.SVC", ".CONTENT/UBIKCONTENT.SVC" };
            var replacements = new string[] { "/USAM/USAM.SVC", ".USAM/USAM.SVC" };

            // When only the content service path is configured, the auth path is derived from it
            // by swapping the matching ending, compared case-insensitively. The derived path is
            // the whole content path upper-cased, and Replace swaps every occurrence of the
            // ending, not just the final one. If no ending matches, AuthService stays blank.
            if (string.IsNullOrWhiteSpace(settings.AuthService) && !string.IsNullOrWhiteSpace(settings.ContentService))
            {

                int pos = 0;
                foreach(var ending in endings)
                {
                    if (settings.ContentService.ToUpperInvariant().EndsWith(ending))
                    {
                        settings.AuthService = settings.ContentService.ToUpperInvariant().Replace(ending, replacements[pos]);
                        break;
                    }

                    pos++;
                }
            }

            // This runs after the block above, so it only acts when the auth path was configured
            // and the content path was not. It derives the content path the same way, in the other
            // direction.
            if (string.IsNullOrWhiteSpace(settings.ContentService) && !string.IsNullOrWhiteSpace(settings.AuthService))
            {
                int pos = 0;
                foreach (var ending in replacements)
                {
                    if (settings.AuthService.ToUpperInvariant().EndsWith(ending))
                    {
                        settings.ContentService = settings.AuthService.ToUpperInvariant().Replace(ending, endings[pos]);
                        break;
                    }

                    pos++;
                }
            }

            return settings;
        }
    }
}
