/*
 * Keeps byte content in a string property and compresses it when the meta property's stream type
 * is XML. Values are compressed on the way in through InternalSetDataValue and decompressed on the
 * way out through GetValue and InternalInitSetIndexValue. GetDatabaseValue hands back the stored
 * form unchanged. ReadFromObject turns an image into Base64-encoded PNG or JPEG text through
 * SerializeImage, and passes a string through as it is. DisplayValue shows the length of the
 * stored text as a size such as "{1.50 KB}".
 */
using System;
using System.IO;

namespace CYVIVEX.Content
{
    using CYVIVEX.Kernel;

    class ByteStreamProperty<T> : Property<String>
    {
        /// <summary>
        /// Returns NONE when no MetaProperty is attached, so such a property is never compressed
        /// and SerializeImage writes no image for it.
        /// </summary>
        public virtual ByteStreamTypes ByteStreamType
        {
            get
            {
                if (MetaProperty != null)
                {
                    return MetaProperty.ByteStreamType;
                }

                return ByteStreamTypes.NONE;
            }
        }

        /// <summary>
        /// The index is not used here, but overrides can decide per index; FileReferenceProperty
        /// uses it to exclude index -1.
        /// </summary>
        protected virtual Boolean CompressContent(Int32 index)
        {
            return this.ByteStreamType == ByteStreamTypes.XML;
        }

        /// <summary>
        /// When compression is on, only a string or a PngIconData is stored; PngIconData bytes are
        /// first Base64-encoded and then compressed, so both kinds end up as compressed text.
        /// </summary>
        protected override Boolean InternalSetDataValue(Object value, int index)
        {
            if (CompressContent(index) == true)
            {
                String sValue = null;
                if (value is String)
                {
                    sValue = StringUtility.CompressString((String)value);
                }

                if (value is CYVIVEX.Service.PngIconData && value != null)
                {
                    CYVIVEX.Service.PngIconData img = (CYVIVEX.Service.PngIconData)value;
                    Byte[] bytes = img.Value;
                    if (bytes != null)
                    {
                        sValue = StringUtility.CompressString(Convert.ToBase64String(bytes));
                    }
                }
                // Any other value type, or a PngIconData without bytes, leaves sValue null, so
                // null is passed to the base.
                return base.InternalSetDataValue(sValue, index);
            }
            return base.InternalSetDataValue(value, index);
        }

        /// <summary>
        /// Values loaded from storage arrive in compressed form and are decompressed here, which is
        /// the reverse of InternalSetDataValue, so the in-memory value matches what a caller
        /// originally set.
        /// </summary>
        internal override bool InternalInitSetIndexValue(object value, int index)
        {
            if (value != null)
            {
                String sValue = (String)value;
                if (sValue != null && CompressContent(index) == true)
                {
                    sValue = StringUtility.DecompressString(sValue);
                }

                return base.InternalInitSetIndexValue(sValue, index);
            }
            else
            {
                return base.InternalInitSetIndexValue(value, index);
            }
        }

        /// <summary>
        /// Index -1 stands for the single main value when asking whether compression applies.
        /// </summary>
        internal override object GetValue()
        {
            String buffer = (String)base.GetValue();
            if (buffer != null && CompressContent(-1) == true)
            {
                return StringUtility.DecompressString(buffer);
            }
            return buffer;
        }

        /// <summary>
        /// Calls base.GetValue rather than this.GetValue, so the database receives the compressed
        /// text and not the decompressed one.
        /// </summary>
        internal override object GetDatabaseValue()
        {
            if (this.IsNull() == false)
            {
                return base.GetValue();
            }
            else
            {
                return null;
            }
        }

        internal override object GetValue(int index)
        {
            String buffer = (String)base.GetValue(index);
            if (CompressContent(index) && buffer != null)
            {
                return StringUtility.DecompressString(buffer);
            }
            return buffer;
        }

        internal override object GetDatabaseValue(int index)
        {
            if (this.IsNull(index) == false)
            {
                return base.GetValue(index);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Deserialize
        /// </summary>
        /// <param name="blob"></param>
        public virtual void ReadFromObject(T blob)
        {
            Value = InternalReadFromObject(blob);
        }
        public virtual void ReadFromObject(int index, T blob)
        {
            SetIndexValue(index, InternalReadFromObject(blob));
        }

        /// <summary>
        /// Serialize
        /// </summary>
        /// <returns></returns>
        public virtual T WriteToObject()
        {
            return default(T);
        }
        public virtual T WriteToObject(int index)
        {
            return default(T);
        }
        /// <summary>
        /// An image is encoded according to ByteStreamType, a string is kept as it is, and null or
        /// any other object gives null.
        /// </summary>
        private String InternalReadFromObject(Object blob)
        {
            if (blob != null)
            {
                System.Drawing.Image img = blob as System.Drawing.Image;
                if (img != null)
                {
                    return ByteStreamProperty<T>.SerializeImage(img, this.ByteStreamType);
                }

                if (blob is String)
                {
                    return (String)blob;
                }
            }
            return null;
        }

        #region reused by FileReferenceProperty
        /// <summary>
        /// Only PNG (also the medium-size image of a document's thumbnail) and JPEG are written.
        /// Other types, or a failure while encoding, give null, and the failure is logged.
        /// </summary>
        public static String SerializeImage(System.Drawing.Image image, ByteStreamTypes byteStreamType)
        {
            if (image != null)
            {
                try
                {
                    using (MemoryStream memStream = new MemoryStream())
                    {
                        System.Drawing.Imaging.ImageFormat fmt = null;
                        if (byteStreamType == ByteStreamTypes.PNGIMAGE || byteStreamType == ByteStreamTypes.ImageMediumSize)
                        {
                            fmt = System.Drawing.Imaging.ImageFormat.Png;
                        }
                        if (byteStreamType == ByteStreamTypes.JPGIMAGE)
                        {
                            fmt = System.Drawing.Imaging.ImageFormat.Jpeg;
                        }
                        if (fmt != null)
                        {
                            image.Save(memStream, fmt);
                            // The encoded image bytes are returned as Base64 text so they fit into
                            // the string-valued property.
                            return Convert.ToBase64String(memStream.ToArray());
                        }
                    }
                }
                catch (Exception ex)
                {
                    CYVIVEXKernel.LogException(LogLevel.exception, null, ex);
                }
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Each loop pass divides by 1024 and moves up one unit. For example, 1536 gives 1.5 and
        /// order 1, printed as "1.50 KB"; 2048 gives "2 KB"; 500 gives "500 Bytes". Zero or
        /// negative input never enters the loop and is printed in Bytes.
        /// </summary>
        public static String ByteSizeAsString(Int32 size)
        {
            String[] sSizes = { "Bytes", "KB", "MB", "GB", "TB", "PB", "EB" };
            int order;
            double adjustedSize = size;
            // Only the last step keeps a fraction, because earlier steps use integer division. For
            // example, 1048576 + 512 becomes 1024 and then 1.0, giving "1 MB". With Int32 input
            // the order never exceeds 2, so GB is the largest unit reached.
            for (order = 0; size / 1024 > 0; size /= 1024)
            {
                adjustedSize = size / 1024d;
                order++;
            }

            if (adjustedSize % 1 != 0)
            {
                return String.Format("{0:0.00} {1}", adjustedSize, sSizes[order]);
            }
            else
            {
                return String.Format("{0:0} {1}", adjustedSize, sSizes[order]);
            }
        }   

        /// <summary>
        /// Measures the decompressed string in characters, not the original file bytes, and wraps
        /// the formatted size in braces.
        /// </summary>
        public override String DisplayValue(Int32 index = -1)
        {
            return string.Format("{{{0}}}", ByteSizeAsString(index == -1 ? ((string)GetValue()).Length : ((string)GetValue(index)).Length)); ;
        }
    }
}
