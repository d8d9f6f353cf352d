/*
 * Stores a file name as the main value at index -1. When Serialize is on, setting the name loads
 * the file as an image and stores its Base64 content at index 0, which callers read back through
 * the Serial key. Serialization is skipped in init mode, so loading from the database never
 * touches the file system. A failure while loading is logged as a warning and is not thrown.
 */
using System;
using System.IO;
using System.Drawing;

namespace CYVIVEX.Content
{
    using CYVIVEX.Kernel;
    using static CYVIVEX.Kernel._c;
    using CYVIVEX.Service;    
    using Db = CYVIVEX.Kernel.SystemStrings;
    
    class FileReferenceProperty<T> : ByteStreamProperty<T>
    {
        protected bool m_serialize;

        public FileReferenceProperty(bool serialize)
        {
            Serialize = serialize;
        }

        public virtual bool Serialize
        {
            get { return this.m_serialize; }
            set { this.m_serialize = value; }
        }

        /// <summary>
        /// Index 0 exists only while Serialize is on; otherwise the property has no indexed values.
        /// The setter still forwards to the base.
        /// </summary>
        public override Int32 MaxIndex
        {
            get
            {
                if (Serialize)
                {
                    return 0;
                }
                return -1;
            }
            set
            {
                base.MaxIndex = value;
            }
        }

        /// <summary>
        /// Makes sure index 0 counts as initialized whenever serialization is active, even if the
        /// base reports a lower index.
        /// </summary>
        protected override int LastInintializedIndex()
        {
            int baseIdx = base.LastInintializedIndex();
            return Math.Max(MaxIndex, baseIdx);
        }

        /// <summary>
        /// The file name at index -1 is never compressed; the serialized content at index 0 is
        /// compressed only for XML stream types and only while Serialize is on.
        /// </summary>
        protected override Boolean CompressContent(Int32 index)
        {
            if (index < 0)
            {
                return false;
            }
            return base.CompressContent(index) && this.Serialize;
        }

        #region IO abstraction for better testing
        protected virtual bool FileExists(string fileName)
        {
            return System.IO.File.Exists(fileName);
        }
        #endregion

        /// <summary>
        /// A FileInfo contributes its full path and a FileReferenceData its FileName; any other
        /// non-null type sets nothing. The Value setter is used so that serialization runs. Null
        /// clears the name and, outside init mode, also clears the serialized content.
        /// </summary>
        internal override void SetValue(object value)
        {
            if (value != null)
            {
                System.IO.FileInfo info = value as System.IO.FileInfo;
                if (info != null)
                {
                    this.Value = info.FullName;
                }

                if (value is FileReferenceData)
                {
                    this.Value = ((FileReferenceData)value).FileName;
                }

                if (value is string)
                {
                    this.Value = (string)value;
                }
            }
            else
            {
                base.SetValue(null);
                if (!this.InitModeActive && this.Serialize)
                {   // null file reference, set serialized value too null
                    this.SetIndexValue(0, null);
                }
            }
        }

        internal override string Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                base.Value = value;
                if (!this.InitModeActive && this.Serialize)
                {   // automatic serialization of referenced file
                    this.SerializeFile(this.Value);
                }
            }
        }

        /// <summary>
        /// Only the Serial key is recognised and returns the content at index 0; any other key
        /// gives null.
        /// </summary>
        internal override object GetValue(string key)
        {
            // Serial means the content serialized in database!
            if (key.Equals(_c.Identifier.Serial))
            {
                return this.GetValue(0);
            }
            return null;
        }

        /// <summary>
        /// Only PNGIMAGE and JPGIMAGE files are loaded, as images. For NONE or any other type, a
        /// missing file, or a result that is not a T, it returns false.
        /// </summary>
        protected virtual bool LoadFromFile(string fileName, out T loadedItem)
        {
            loadedItem = default(T);
            if (this.FileExists(fileName))
            {
                object loaded = null;
                switch (this.ByteStreamType)
                {
                    case ByteStreamTypes.NONE:
                        break;
                    case ByteStreamTypes.PNGIMAGE:
                    case ByteStreamTypes.JPGIMAGE:
                        loaded = System.Drawing.Image.FromFile(fileName);
                        break;
                }

                if (loaded != null && loaded is T)
                {
                    loadedItem = (T)loaded;
                    return true;
                }
            }
            return false;
        }

        #region "content grabbing"
        private void SerializeFile(string fileName)
        {
            try
            {
                T loadedItem;
                // ReadFromObject at index 0 turns the image into Base64 text through
                // SerializeImage. The loaded item is disposed afterwards even if conversion
                // throws, which releases the file handle that Image.FromFile holds.
                if (LoadFromFile(fileName, out loadedItem))
                {
                    try
                    {
                        ReadFromObject(0, loadedItem);
                    }
                    finally
                    {
                        IDisposable disposable = loadedItem as IDisposable;
                        if (disposable != null)
                        {
                            disposable.Dispose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(LogLevel.warning, this, ex);
            }
        }
        #endregion

        /// <summary>
        /// The file name uses the meta property's string length, while the serialized content
        /// reports 0.
        /// </summary>
        protected override Int32 GetStringLength(Int32 index)
        {
            if (index == -1)
            {
                return MetaProperty.StringLen;
            }

            return 0;
        }
    }
}
