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
                    // The last two fields are the container name and its path; the fields before
                    // them, without the "azure://" prefix, are the storage connection string, e.g.
                    // "azure://AccountName=x;AccountKey=y;BlobEndpoint=z;data;files".
                    string storage = String.Join(";", strArray, 0, strArray.Length - 2);
                    base.FileSystem = new AzureFileSystem(strArray[strArray.Length - 1], base.CyvivexEnvironment.CYVIVEXDataFactory().DataProvider.DatabaseName, storage.StartsWith("azure://") ? storage.Substring(8) : storage, strArray[strArray.Length - 2]);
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
