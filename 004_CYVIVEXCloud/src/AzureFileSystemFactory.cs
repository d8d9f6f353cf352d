namespace CYVIVEX.Cloud
{
    using System;
    using CYVIVEX.Data;
    using CYVIVEX.Kernel;

    public class AzureFileSystemFactory : CloudFileSystemFactory, IFileSystemFactory
    {
        public AzureFileSystemFactory(CYVIVEXEnvironment cyvivexEnvironment, string connectionstring) : base(ref cyvivexEnvironment)
        {
            try
            {
                string[] strArray = connectionstring.Split(new char[] { ';' });
                if (strArray.Length < 4)
                {
                    base.FileSystem = null;
                }
                else
                {
                    // Fields are read by position: 0 protocol, 1 account name, 2 key, then 4 and
                    // 3. Known prefixes are cut by length, e.g. "AccountName=" is 12 characters,
                    // so "AccountName=x" gives "x".
                    base.FileSystem = new AzureFileSystem(strArray[4], ((IDataFactory) base.CyvivexEnvironment.CYVIVEXDataFactory()).DataProvider.DatabaseName, strArray[1].StartsWith("AccountName=") ? strArray[1].Substring(12) : strArray[1], strArray[2].StartsWith("AccountKey=") ? strArray[2].Substring(11) : strArray[2], strArray[3], strArray[0].StartsWith("DefaultEndpointsProtocol=") ? strArray[0].Substring(25) : strArray[0]);
                }
            }
            catch
            {
                // Any parse or construction failure leaves FileSystem null instead of throwing.
                base.FileSystem = null;
            }
        }
    }
}
