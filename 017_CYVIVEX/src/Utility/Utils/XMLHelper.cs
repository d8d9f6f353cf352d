/*
 * Static helpers that round-trip objects through XmlSerializer: one serializes to an indented byte
 * array with an optional leading processing instruction, and the others deserialize from a string
 * or a byte array. EncodingStringWriter is a StringWriter that reports a chosen Encoding, which an
 * XmlWriter writing to it uses in the XML declaration.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace CYVIVEX.Utility.Utils
{
    public static class XMLHelper
    {
        /// <summary>
        /// A null value gives null. Item1 of the tuple is the processing-instruction target and
        /// Item2 its text, written before the root element. Any failure is rethrown with a generic
        /// message, and the original exception is kept as the inner one.
        /// </summary>
        public static byte[] Serialize<T>(T value, Tuple<string, string> processingInstruction = null)
        {
            if (value == null)
            {
                return null;
            }
            try
            {
                var xmlSettings = new XmlWriterSettings
                {
                    Indent = true,
                };
                var xmlSerializer = new XmlSerializer(typeof(T));
                var stream = new MemoryStream();
                using (XmlWriter writer = XmlWriter.Create(stream, xmlSettings))
                {
                    if (processingInstruction != null)
                    {
                        writer.WriteProcessingInstruction(processingInstruction.Item1, processingInstruction.Item2);
                    }
                    xmlSerializer.Serialize(writer, value);
                    // Flushed before ToArray so that output still buffered in the writer is in the
                    // stream when the bytes are copied.
                    writer.Flush();
                    return stream.ToArray();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("An error occurred", ex);
            }
        }

        /// <summary>
        /// Blank or whitespace input gives null; serializer exceptions propagate unwrapped, unlike
        /// in Serialize.
        /// </summary>
        public static object Deserialize(string objectData, Type type)
        {
            if (String.IsNullOrWhiteSpace(objectData))
            {
                return null;
            }

            XmlSerializer ser = new XmlSerializer(type);
            object result;

            using (TextReader tr = new StringReader(objectData))
            {
                result = ser.Deserialize(tr);
            }
            return result;
        }

        /// <summary>
        /// Extension form on string; for a value-type T, blank input yields null and the unboxing
        /// cast throws.
        /// </summary>
        public static T Deserialize<T>(this string objectData)
        {
            return (T)(Deserialize(objectData, typeof(T)));
        }

        /// <summary>
        /// A null array gives default(T); the bytes are read through an XmlReader, so the encoding
        /// comes from their declaration or byte order mark.
        /// </summary>
        public static T Deserialize<T>(Byte[] objectData)
        {
            if (objectData == null) 
            {
                return default(T);
            }
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (XmlReader reader = XmlReader.Create(new MemoryStream(objectData)))
            {
                return (T)serializer.Deserialize(reader);
            }
        }

    }

    /// <summary>
    /// Without an encoding argument it behaves like a plain StringWriter.
    /// </summary>
    public class EncodingStringWriter : StringWriter
    {
        private readonly Encoding _encoding;

        public EncodingStringWriter()
        {
        }

        public EncodingStringWriter(IFormatProvider formatProvider)
            : base(formatProvider)
        {
        }

        public EncodingStringWriter(StringBuilder sb)
            : base(sb)
        {
        }

        public EncodingStringWriter(StringBuilder sb, IFormatProvider formatProvider)
            : base(sb, formatProvider)
        {
        }

        public EncodingStringWriter(Encoding encoding)
        {
            _encoding = encoding;
        }

        public EncodingStringWriter(IFormatProvider formatProvider, Encoding encoding)
            : base(formatProvider)
        {
            _encoding = encoding;
        }

        public EncodingStringWriter(StringBuilder sb, Encoding encoding)
            : base(sb)
        {
            _encoding = encoding;
        }

        public EncodingStringWriter(StringBuilder sb, IFormatProvider formatProvider, Encoding encoding)
            : base(sb, formatProvider)
        {
            _encoding = encoding;
        }

        /// <summary>
        /// Falls back to StringWriter's own encoding, which is UTF-16, when none was given.
        /// </summary>
        public override Encoding Encoding
        {
            get
            {
                return _encoding != null ? _encoding : base.Encoding;
            }
        }
    }
}
