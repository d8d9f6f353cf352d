/*
 * Abstract holder of a cloud account name, key and protocol, all of which stay changeable through
 * virtual properties after construction.
 */
namespace CYVIVEX.Cloud
{
    /// <summary>
    /// A class to hold credentials for a cloud accounts:
    /// </summary>
    public abstract class CloudCredentialsBase : ICloudCredentials
    {
        string m_account;
        string m_key;
        ProtocolType m_protocol;

        /// <summary>
        /// The protocol defaults to Https when none is passed. The constructor assigns through the
        /// virtual properties, so an overriding setter in a subclass already runs here, before that
        /// subclass's own constructor body.
        /// </summary>
        public CloudCredentialsBase(string account, string key, ProtocolType protocol = ProtocolType.Https)
        {
            Account = account;
            Key = key;
            Protocol = protocol;
        }

        #region Public attributes

        public virtual ProtocolType Protocol
        {
            get
            {
                return m_protocol;
            }
            set {
                m_protocol = value;
            }
        }

        public virtual string Key
        {
            get
            {
                return m_key;
            }
            set
            {
                m_key = value;
            }
        }

        /// <summary>
        /// Name of cloud storage account
        /// </summary>
        public virtual string Account
        {
            get
            {
                return m_account;
            }
            set
            {
                m_account = value;
            }
        }

        #endregion
    }

}
