/*
 * Converts objects to and from DataContractSerializer XML, either as a string or as UTF-8 bytes.
 * Serialize and Deserialize are extension methods that form a round trip when given the same T and
 * known types. Null input passes through as null or default(T).
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

namespace CYVIVEX.WinX.Library.Classes.Utils
{
    public static class SerializationUtils
    {
        public static string SerializeObject<T>(T xmlItem, IEnumerable<System.Type> knownTypes = null)
        {
            if (xmlItem == null)
                return null;

            // Known types are passed only when supplied, letting the serializer accept derived
            // types not declared on T.
            var serializer = knownTypes == null
                ? new DataContractSerializer(typeof (T))
                : new DataContractSerializer(typeof (T), knownTypes);

            var sb = new System.IO.StringWriter();
            // Disposing the XmlWriter flushes it, so the StringWriter must be read only after the
            // using block.
            using (var writer = XmlWriter.Create(sb))
            {
                serializer.WriteObject(writer, xmlItem);
            }
            return sb.ToString();
        }

        public static byte[] Serialize<T>(this T obj, IEnumerable<System.Type> knownTypes = null)
        {
            var serialized = SerializeObject(obj, knownTypes);
            return serialized == null ? null : Encoding.UTF8.GetBytes(serialized);
        }

        public static T Deserialize<T>(this byte[] serialized, IEnumerable<System.Type> knownTypes = null)
        {
            if (serialized == null)
                return default(T);

            var serializer = knownTypes == null
                ? new DataContractSerializer(typeof (T))
                : new DataContractSerializer(typeof (T), knownTypes);

            // Bytes are decoded back to text first, matching the UTF-8 encoding that Serialize
            // applies.
            var sr = new System.IO.StringReader(Encoding.UTF8.GetString(serialized, 0, serialized.Length));
            using (var reader = XmlReader.Create(sr))
            {
                return (T)serializer.ReadObject(reader);
            }
        }
    }
}
