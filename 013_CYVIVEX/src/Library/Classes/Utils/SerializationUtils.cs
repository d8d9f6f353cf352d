/*
 * Turns objects into XML with DataContractSerializer and back again, with byte-array extension
 * methods that carry the XML as UTF-8 text. A null object serializes to null, and a null array
 * deserializes to default(T). A round trip needs the same T and the same known types on both
 * sides.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

namespace CYVIVEX.Library.Classes.Utils
{
    public static class SerializationUtils
    {
        public static string SerializeObject<T>(T xmlItem, IEnumerable<Type> knownTypes = null)
        {
            if (xmlItem == null)
                return null;

            // Known types let the serializer handle derived types that typeof(T) alone does not
            // declare.
            var xmlSerializer = (knownTypes == null) ? new DataContractSerializer(typeof (T)) : new DataContractSerializer(typeof (T), knownTypes);
            var sb = new StringWriter();

            // The writer is disposed before ToString is called, so its buffered output has reached
            // the StringWriter.
            using (var writer = XmlWriter.Create(sb))
            {
                xmlSerializer.WriteObject(writer, xmlItem);
            }

            return sb.ToString();
        }

        public static byte[] Serialize<T>(this T obj, IEnumerable<Type> knownTypes = null)
        {
            var stringData = SerializeObject(obj, knownTypes);
            return stringData != null ? Encoding.UTF8.GetBytes(stringData) : null;
        }

        public static T Deserialize<T>(this byte[] serialized, IEnumerable<Type> knownTypes = null)
        {
            if (serialized == null)
                return default(T);

            var xmlSerializer = (knownTypes == null) ? new DataContractSerializer(typeof (T)) : new DataContractSerializer(typeof (T), knownTypes);

            using (var reader = XmlReader.Create(new StringReader(Encoding.UTF8.GetString(serialized, 0, serialized.Length))))
            {
                return (T)xmlSerializer.ReadObject(reader);
            }
        }
    }
}
