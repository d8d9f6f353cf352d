/*
 * Wraps a file reference, a file name plus a serialized string, as a property value.
 * FileReferenceData gives value equality over both strings with a matching hash, and
 * FileReferencePropertyValue compares and hashes only through its Value, so through these
 * overrides two wrappers with different MetaPropertyID still count as equal. Clone builds a new
 * data object that shares the same immutable strings.
 */
using System;
using System.Runtime.Serialization;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Service
{
    [DataContract]
    public class FileReferenceData : IEquatable<FileReferenceData>, ICloneable
    {
        public FileReferenceData() { } 

        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public string Serialized { get; set; }

        public override bool Equals(object obj)
        {
            return obj is FileReferenceData && Equals((FileReferenceData)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Standard 17/31 combination; unchecked lets the multiply wrap instead of
                // throwing. A null string contributes 0, so two references with both strings null
                // hash alike, matching Equals.
                int hash = 17;
                hash = hash * 31 + (FileName == null ? 0 : FileName.GetHashCode());
                hash = hash * 31 + (Serialized == null ? 0 : Serialized.GetHashCode());
                return hash;
            }
        }

        public bool Equals(FileReferenceData toCompare)
        {
            return toCompare != null &&
                    FileName == toCompare.FileName &&
                    Serialized == toCompare.Serialized;
        }

        public object Clone()
        {
            return new FileReferenceData()
            {
                FileName = this.FileName,
                Serialized = this.Serialized
            };
        }
    }

    [DataContract]
    public partial class FileReferencePropertyValue : PropertyValue, IEquatable<FileReferencePropertyValue>
    {

        public FileReferencePropertyValue() { }

        [DataMember]
        public FileReferenceData Value { get; set; }

        public override object GetValue()
        {
            return Value;
        }

        public override bool Equals(object obj)
        {
            return obj is FileReferencePropertyValue && Equals((FileReferencePropertyValue)obj);
        }
       
        public bool Equals(FileReferencePropertyValue toCompare)
        {
              // Null Value on both sides counts as equal; a null Value against a non-null one is
              // unequal, and a non-null Value defers to FileReferenceData.Equals, which returns
              // false for a null argument.
              if (toCompare != null)
              {
                    #region Check all Properties of Input Parameter
                    
                    if (Value != null)
                    {
                        return Value.Equals(toCompare.Value);
                    }
                    if (toCompare.Value != null)
                    {
                        return false;
                    }
                    #endregion
                        return true;
              }
             return false;
        }

        public override int GetHashCode()
        {
            return Value == null ? 0 : Value.GetHashCode();
        }
    }
}
