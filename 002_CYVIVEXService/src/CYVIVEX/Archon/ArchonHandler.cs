/*
 * Acts as a client for a remote license service, reached through CyvivexWebRequest at a fixed base
 * URL. The license calls read, create or delete one license for a login and device pair under the
 * registered USAM key. Each of them returns false with a logged warning when the request fails or
 * the answer does not deserialize. RegisterUsamKey stores the key that the license calls need, and
 * GetSyncThreshold falls back to a constant when the service gives no usable value.
 */
using System;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using CYVIVEX.Kernel;
using CYVIVEX.Service;

namespace CYVIVEX.Archon
{
    public class ArchonHandler : IArchonHandler
    {
        /// <summary>
        /// Only the URL is required; a null or empty key is accepted but makes all three license
        /// calls return false until RegisterUsamKey stores one.
        /// </summary>
        public ArchonHandler(string url, string usamKey)
        {
            if (string.IsNullOrEmpty(url))
            {
                throw new ArgumentNullException(nameof(url));
            }

            m_url = url;
            m_usamKey = usamKey;
        }

        /// <summary>
        /// Reads the license of a login on a device with a GET on the licenses resource, passing
        /// key, login and device as its parameters; when the expiry is missing or unparsable,
        /// expireTS stays at DateTime's default while the call still returns true.
        /// </summary>
        public bool TryGetSessionDetails(string login, string device, out string license, out DateTime expireTS)
        {
            license = null;
            expireTS = default;

            // An empty login, device or key returns false before any request is made, and nothing
            // is logged in that case.
            if (!string.IsNullOrEmpty(login) && !string.IsNullOrEmpty(device) && !string.IsNullOrEmpty(m_usamKey))
            {
                var cyvivexRequest = new CyvivexWebRequest(m_url);

                if (cyvivexRequest.Get(
                        new CyvivexWebRequest.ServiceMethodParameter { Name = "licenses", Parameters = new[] { m_usamKey, login, device } },
                        out string jsonResult,
                        out string responseContent))
                {
                    if (JsonDeserializer.TryDeSerialize<LicenseDTO>(jsonResult, out var dto))
                    {
                        license = dto.number;
                        expireTS = dto.ExpiresTS ?? default;

                        return true;
                    }
                    else
                    {
                        CYVIVEXKernel.LogWarning(MethodInfo.GetCurrentMethod(), (int)MSGS.MSG_210_LO_TRYCREATETOK, this, $"Error deserializing license: {jsonResult}!");
                    }
                }
                else
                {
                    CYVIVEXKernel.LogWarning(MethodInfo.GetCurrentMethod(), (int)MSGS.MSG_301_WS_GET_LICENSE, this, $"Error getting license. Response: {responseContent}!");
                }
            }

            return false;
        }

        /// <summary>
        /// Takes the same inputs and handles the result like TryGetSessionDetails, but sends a POST
        /// to the licenses resource and logs its own message code on failure.
        /// </summary>
        public bool TryPostSession(string login, string device, out string license, out DateTime expireTS)
        {
            license = null;
            expireTS = default;

            if (!string.IsNullOrEmpty(login) && !string.IsNullOrEmpty(device) && !string.IsNullOrEmpty(m_usamKey))
            {
                var cyvivexRequest = new CyvivexWebRequest(m_url);

                if (cyvivexRequest.Post(
                        new CyvivexWebRequest.ServiceMethodParameter { Name = "licenses", Parameters = new[] { m_usamKey, login, device } },
                        out string jsonResult,
                        out string responseContent))
                {
                    if (JsonDeserializer.TryDeSerialize<LicenseDTO>(jsonResult, out var dto))
                    {
                        license = dto.number;
                        expireTS = dto.ExpiresTS ?? default;

                        return true;
                    }
                    else
                    {
                        CYVIVEXKernel.LogWarning(MethodInfo.GetCurrentMethod(), (int)MSGS.MSG_210_LO_TRYCREATETOK, this, $"Error deserializing license: {jsonResult}!");
                    }
                }
                else
                {
                    CYVIVEXKernel.LogWarning(MethodInfo.GetCurrentMethod(), (int)MSGS.MSG_300_WS_POST_LICENSE, this, $"Error posting license. Response: {responseContent}!");
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the boolean that the service sends back, so a request that succeeds can still
        /// yield false.
        /// </summary>
        public bool TryDeleteSession(string login, string device)
        {
            if (!string.IsNullOrEmpty(login) && !string.IsNullOrEmpty(device) && !string.IsNullOrEmpty(m_usamKey))
            {
                var cyvivexRequest = new CyvivexWebRequest(m_url);

                if (cyvivexRequest.Delete(
                        new CyvivexWebRequest.ServiceMethodParameter { Name = "licenses", Parameters = new[] { m_usamKey, login, device } },
                        out string jsonResult,
                        out string responseContent,
                        out HttpStatusCode code
                        ))
                {
                    if (JsonDeserializer.TryDeSerialize<bool>(jsonResult, out var result))
                    {
                        return result;
                    }
                    else
                    {
                        CYVIVEXKernel.LogWarning(MethodInfo.GetCurrentMethod(), (int)MSGS.MSG_302_WS_DELETE_LICENSE, this, $"Error deserializing license delete: {jsonResult}!");
                    }
                }
                else
                {
                    CYVIVEXKernel.LogWarning(MethodInfo.GetCurrentMethod(), (int)MSGS.MSG_303_WS_DELETE_LICENSES, this, $"Error deleting license. Response: {responseContent}!");
                }
            }

            return false;
        }

        /// <summary>
        /// Sends key and secret with a PUT to admin/usams; the key is kept for later license calls
        /// whenever the answer parses as a boolean, even when that boolean is false.
        /// </summary>
        public bool RegisterUsamKey(string key, string secret)
        {
            if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(secret))
            {
                var cyvivexRequest = new CyvivexWebRequest(m_url);
                if (cyvivexRequest.Put(
                    new CyvivexWebRequest.ServiceMethodParameter { Name = "admin/usams", Parameters = new[] { key, secret } },
                        out string jsonResult,
                        out string responseContent))
                {
                    // When the answer is not a boolean the call returns false and the previous key
                    // stays in place.
                    if (bool.TryParse(jsonResult, out var result))
                    {
                        m_usamKey = key;
                        return result;
                    }
                }
                else
                {
                    CYVIVEXKernel.LogWarning(MethodInfo.GetCurrentMethod(), (int)MSGS.MSG_304_WS_REG_USAM, this, $"Error registering usam key. Response: {responseContent}!");
                }
            }

            return false;
        }

        /// <summary>
        /// Makes a GET to admin/threshold with no parameters on every call; the answer must be a
        /// plain integer, and any failure gives DEFAUL_SYNC_THRESHOLD.
        /// </summary>
        public int GetSyncThreshold()
        {
            var cyvivexRequest = new CyvivexWebRequest(m_url);
            if (cyvivexRequest.Get(new CyvivexWebRequest.ServiceMethodParameter { Name = "admin/threshold" }, out var jsonResult, out var responseContent))
            {
                if (int.TryParse(jsonResult, out var threshold))
                {
                    return threshold;
                }
                else
                {
                    CYVIVEXKernel.LogWarning(MethodInfo.GetCurrentMethod(), (int)MSGS.MSG_305_WS_GET_THRESHOLD, this, $"Failled to deserialize threshold: {jsonResult}");
                }
            }
            else
            {
                CYVIVEXKernel.LogWarning(MethodInfo.GetCurrentMethod(), (int)MSGS.MSG_306_WS_GET_THRESHOLD_STATUS, this, $"Error fetching threshold: {responseContent}!");
            }

            return DEFAUL_SYNC_THRESHOLD;
        }

        /// <summary>
        /// Threshold used when the service gives no usable value, and by AuthenticationProcessor
        /// when no handler is set.
        /// </summary>
        public const int DEFAUL_SYNC_THRESHOLD = 50;
        private string m_url;
        private string m_usamKey;

        [DataContract]
        public class LicenseDTO
        {
            [DataMember] public string number { get; set; }
            [DataMember] public string expires { get; set; }

            public DateTime? ExpiresTS
            {
                get
                {
                    DateTime? result = null;
                    // Parsed with DateTime.TryParse under the current culture, so a missing or
                    // unreadable date yields null rather than an exception.
                    if (!string.IsNullOrEmpty(expires) && DateTime.TryParse(expires, out var date))
                    {
                        result = date;
                    }

                    return result;
                }
            }
        }
    }
}
