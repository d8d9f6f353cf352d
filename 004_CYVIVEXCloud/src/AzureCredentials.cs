/*
 * Holds an Azure storage account name, key and protocol, passed unchanged to the shared base.
 */
using CYVIVEX.Kernel;

namespace CYVIVEX.Cloud
{
    public class AzureCredentials : CloudCredentialsBase
    {
        public AzureCredentials(string account, string key, ProtocolType protocol = ProtocolType.Https) : base(account, key, protocol) { }
    }
}
