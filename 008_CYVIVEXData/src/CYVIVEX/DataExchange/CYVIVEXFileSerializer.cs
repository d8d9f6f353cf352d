/*
 * Writes an object of any data-contract type to a file with DataContractSerializer and reads it
 * back. Reading returns false when the file is missing, when deserializing throws (logged under
 * code 0x323), or when the result is null. Writing uses FileMode.Create, replacing any existing
 * file, and reports an exception only as a false result.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using CYVIVEX.Kernel;

namespace CYVIVEX.DataExchange
{
    public static class CYVIVEXFileSerializer
    {
        /// <summary>
        /// On every false return, result is left as default(T).
        /// </summary>
        public static bool TryDeserializeFromFile<T>(string filePath, out T result)
        {
            result = default(T);
            if (File.Exists(filePath))
            {
                try
                {
                    DataContractSerializer serializer = new DataContractSerializer(typeof(T));
                    System.IO.FileStream reader = new System.IO.FileStream(filePath, System.IO.FileMode.Open);
                    result = (T)serializer.ReadObject(reader);
                    reader.Close();
                    return (result != null);
                }
                catch (Exception e)
                {
                    CYVIVEXKernel.LogException(0x323, null, e);
                }
            }
            return false;
        }

        public static bool TrySerializeToFile<T>(string filename, T content)
        {
            try
            {
                DataContractSerializer ds = new DataContractSerializer(typeof(T));
                System.IO.FileStream fileStream = new System.IO.FileStream(filename, FileMode.Create);
                ds.WriteObject(fileStream, content);
                fileStream.Close();
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }
    }
}
