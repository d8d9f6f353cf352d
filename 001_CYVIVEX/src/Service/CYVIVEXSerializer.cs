/*
 * Moves service data to and from XML and wraps server answers in broadcast envelopes.
 * CYVIVEXSerializer offers generic DataContractSerializer round trips, wrappers for
 * MetaDefinitionSerializedItem that return null on failure, and a normalizer for number text. Each
 * BC class derives from BroadcastEnvelope, which starts a stopwatch when constructed; assigning
 * Data, or calling SetSuccess, stops it and stores the elapsed milliseconds as ProcessRuntime, so
 * the payload should be set once the answer is complete. Data setters also keep Records in step
 * with the payload size, and the envelope classes' Equals methods compare payloads only, leaving
 * OK and timing out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Xml;
using System.Xml.Serialization;
using CYVIVEX.Kernel;
using CYVIVEX.Content;
using CYVIVEX.Content.ACM;
using CYVIVEX.Service.DTO.V220;

namespace CYVIVEX.Service
{
    /// <summary>
    /// Serializer to convert MetaDefinitionSerializedItem to and from xml.
    /// </summary>
    public static class CYVIVEXSerializer
    {
        /// <summary>
        /// Prepares a number text for invariant parsing: white space is removed and the decimal
        /// separator becomes '.'. With both '.' and ',' present the later one is the decimal
        /// separator and the other one is dropped as group separator ("1.234,5" and "1,234.5" give
        /// "1234.5"); a lone ',' is a decimal comma ("1,5" gives "1.5"). Null stays null.
        /// </summary>
        public static string CleanNumberString(string numberString)
        {
            if (numberString == null)
            {
                return null;
            }
            // Every white-space character is removed first, including group spaces: "1 234,5"
            // becomes "1234,5", which the lone-comma branch then turns into "1234.5".
            string text = new string(numberString.Where(c => !char.IsWhiteSpace(c)).ToArray());
            int lastDot = text.LastIndexOf('.');
            int lastComma = text.LastIndexOf(',');
            // With both separators present, whichever appears last is the decimal separator. In
            // "1.234,5" the comma is at index 5 and the dot at index 1, so dots are dropped and
            // the comma becomes a dot.
            if (lastDot >= 0 && lastComma >= 0)
            {
                text = lastComma > lastDot ? text.Replace(".", "").Replace(',', '.') : text.Replace(",", "");
            }
            else if (lastComma >= 0)
            {
                text = text.Replace(',', '.');
            }
            // Text with only dots, such as "1.234", is returned unchanged, so a parser reads the
            // dot as the decimal separator.
            return text;
        }

        /// <summary>
        /// Serializes- or Converts the given 'MetaDefinitionSerializedItem' object to XML
        /// </summary>
        /// <param name="xmlItem">the MetaDefinitionSerializedItem</param>
        /// <returns>the Xml as a string</returns>
        public static string SerializeMetaDefinitionXMLItem(MetaDefinitionSerializedItem xmlItem)
        {

            // Any serialization failure is swallowed and reported as a null return, so callers
            // must treat null as failure.
            try
            {
                return SerializeObject<MetaDefinitionSerializedItem>(xmlItem);
            }
            catch (Exception)
            {

            }


            return null;
        }

        /// <summary>
        /// Deserializes the XML string to a 'MetaDefinitionSerializedItem' object.
        /// </summary>
        /// <param name="xml">the xml string</param>
        /// <returns>the 'MetaDefinitionSerializedItem' object</returns>
        public static MetaDefinitionSerializedItem DeSerializeMetaDefinitionXMLItem(string xml)
        {
            MetaDefinitionSerializedItem result = null;

            // Malformed XML, a null string or an unexpected root all end as a null result rather
            // than an exception.
            try
            {
                result = DeSerializeObject<MetaDefinitionSerializedItem>(xml);
            }
            catch (Exception)
            {

            }


            return result;
        }

        /// <summary>
        /// Serializes the generic server - data object
        /// </summary>
        /// <typeparam name="T">the data object type</typeparam>
        /// <param name="xmlItem">the object to serialize</param>
        /// <returns>the serialized xml string</returns>
        public static string SerializeObject<T>(T xmlItem)
        {
            // T must be serializable by DataContractSerializer, and the same T must be used to
            // read the text back.
            DataContractSerializer dc = new DataContractSerializer(typeof(T));

            StringWriter sw = new StringWriter();
            // The XmlWriter must be disposed, which flushes it, before the StringWriter is read;
            // otherwise buffered output could be missing from the returned text.
            using (XmlWriter writer = XmlWriter.Create(sw))
            {
                dc.WriteObject(writer, xmlItem);
            }
            return sw.ToString();
        }

        /// <summary>
        /// Deserializes a server - data object from xml string
        /// </summary>
        /// <typeparam name="T">the data object type</typeparam>
        /// <param name="xml">the xml string to deserialize</param>
        /// <returns>the data object</returns>
        public static T DeSerializeObject<T>(string xml)
        {
            // Exceptions reach the caller here, such as an ArgumentNullException for null text or
            // a SerializationException when the root element does not match T. Only the
            // MetaDefinition wrapper turns them into null.
            DataContractSerializer dc = new DataContractSerializer(typeof(T));

            StringReader sr = new StringReader(xml);
            using (XmlReader reader = XmlReader.Create(sr))
            {
                return (T)dc.ReadObject(reader);
            }
        }

    }

    [DataContract]
    public class BCContentDefinition : BroadcastEnvelope, IEquatable<BCContentDefinition>
    {
        private ContentDefinition[] m_data = null;

        public BCContentDefinition()
        {
        }

        [DataMember]
        public ContentDefinition[] Data
        {
            get
            {
                return m_data;
            }
            set
            {
                // Assigning Data stops the timer, so ProcessRuntime measures the time from
                // construction to this assignment. A null array leaves Records unchanged rather
                // than resetting it.
                m_data = value;

                if (m_data != null)
                {
                    Records = m_data.Length;
                }

                StopTimer();
            }
        }

        public override bool Equals(object obj)
        {
            if (obj is BCContentDefinition) return Equals((BCContentDefinition)obj);
            else return false;
        }

        public bool Equals(BCContentDefinition other)
        {
            // Only Data is compared; how the arrays are compared, including null handling, is up
            // to DataComparationUtil.CompareList.
            if(other != null) return DataComparationUtil.CompareList<ContentDefinition>(this.Data, other.Data);
            else return false;
        }
    }

    [DataContract]
    public class BCContentDeltaShipments : BroadcastEnvelope, IEquatable<BCContentDeltaShipments>
    {
        private TreeItem<CyvivexContent>[] m_data = null;

        public BCContentDeltaShipments()
        {

        }

        [DataMember]
        public TreeItem<CyvivexContent>[] Data
        {
            get
            {
                return m_data;
            }

            set
            {
                // Records counts every node of the tree, not just the roots, and a null array
                // resets it to 0. The array is copied into a list because the counting method
                // takes a List.
                m_data = value;
                if (m_data != null)
                {
                    Records = GetRecordsRecursive(new List<TreeItem<CyvivexContent>>(m_data)); 
                }
                else
                {
                    Records = 0;
                }
                StopTimer();
            }
        }

        /// <summary>
        /// Counts the list's entries plus, recursively, the entries of each non-null item's
        /// Children. For example, two roots, the first with three children, one of which has a
        /// child, give 2 + 3 + 1 = 6. A null item still counts but is not descended into, and a
        /// null list adds 0; the parameter hides the field of the same name.
        /// </summary>
        private int GetRecordsRecursive(List<TreeItem<CyvivexContent>> m_data)
        {
            int result = 0;
            if (m_data != null)
            {
                result += m_data.Count;

                foreach (TreeItem<CyvivexContent> t in m_data)
                {
                    if (t != null)
                        result += GetRecordsRecursive(t.Children);
                }
            }

            return result;

        }
        public override bool Equals(object obj)
        {
            if (obj is BCContentDeltaShipments) return Equals((BCContentDeltaShipments)obj);
            else return false;
        }

        public bool Equals(BCContentDeltaShipments other)
        {
            // As with the other shipments, only the tree arrays are compared.
            if(other != null) return DataComparationUtil.CompareList<TreeItem<CyvivexContent>>(this.Data, other.Data);
            else return false;
        }
    }

    /// <summary>
    /// The BroadCast-Object for a result of a CreateContent-Request.
    /// </summary>
    [DataContract]
    public class BCCreateContentResult : BroadcastEnvelope, IEquatable<BCCreateContentResult>
    {
        public BCCreateContentResult()
        {

        }

        /// <summary>
        /// The Create-Result of the Request
        /// </summary>
        [DataMember]
        public CreateContentResult CreateContentResult
        {
            get;
            set;
        }

        public void SetSuccess(bool success)
        {
            // SetSuccess is the finishing call for result envelopes that have no Data setter: it
            // records the outcome and stops the timer, so ProcessRuntime runs up to this call.
            OK = success;
            StopTimer();
        }

        public override bool Equals(object obj)
        {
            if (obj is BCCreateContentResult) return Equals((BCCreateContentResult)obj);
            else return false;
        }

        public bool Equals(BCCreateContentResult toCompare)
        {
            // Two envelopes are equal when both results are null, or when this result's Equals
            // accepts the other one; OK and timing are not compared.
            if (toCompare != null)
            {
                if (this.CreateContentResult != null)
                {
                    if (!this.CreateContentResult.Equals(toCompare.CreateContentResult)) return false;
                }
                else
                {
                    if (toCompare.CreateContentResult != null) return false;
                }
    
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    [DataContract]
    public class BCDataShipment : BroadcastEnvelope, IEquatable<BCDataShipment>
    {
        private CyvivexContent m_data = null;

        public BCDataShipment()
        {

        }

        [DataMember]
        public CyvivexContent Data
        {
            get
            {
                return m_data;
            }
            set
            {
                m_data = value;
                if (m_data != null)
                {
                    // A single content counts as one record; assigning null leaves Records as it
                    // was.
                    Records = 1;
                }

                StopTimer();
            }
        }


        public override bool Equals(object obj)
        {
            if (obj is BCDataShipment) return Equals((BCDataShipment)obj);
            else return false;
        }

        public bool Equals(BCDataShipment toCompare)
        {
            if (toCompare != null)
            {
                // Two null payloads count as equal.
                if(this.Data != null) return this.Data.Equals(toCompare.Data);
                else return toCompare.Data == null;
            }
            else
            {
                return false;
            }
        }
    }

    [DataContract]
    public class BCDataShipments : BroadcastEnvelope, IEquatable<BCDataShipments>
    {
        private CyvivexContent[] m_data = null;

        public BCDataShipments()
        {

        }

        [DataMember]
        public CyvivexContent[] Data
        {
            get
            {
                return m_data;
            }

            set
            {
                m_data = value;
                if (m_data != null)
                {
                    Records = m_data.Length;
                }
                else
                {
                    // Unlike BCContentDefinition and BCDataShipment, a null array resets Records
                    // to 0.
                    Records = 0;
                }
                StopTimer();
            }
        }

        public override bool Equals(object obj)
        {
            if (obj is BCDataShipments) return Equals((BCDataShipments)obj);
            else return false;
        }

        public bool Equals(BCDataShipments other)
        {
            if (other != null) return DataComparationUtil.CompareList<CyvivexContent>(this.Data, other.Data);
            else return false;
        }
    }

    [Serializable]
    [DataContract]
    public class BCMetaDefinitions : BroadcastEnvelope, IEquatable<BCMetaDefinitions>
    {
        private MetaDefinition[] m_data = null;

        public BCMetaDefinitions()
        {
        }

        [DataMember]
        public MetaDefinition[] Data
        {
            get
            {
                return m_data;
            }

            set
            {
                m_data = value;
                if (m_data != null)
                {
                    Records = m_data.Length;
                }
                StopTimer();
            }
        }

        [DataMember]
        public SelectiveList[] SelectiveLists
        {
            get;
            set;
        }

        [DataMember]
        public int Version
        {
            get;
            set;
        }

        [DataMember]
        public DateTime VersionTimeStamp
        {
            get;
            set;
        }
        public override bool Equals(object obj)
        {
            if (obj is BCMetaDefinitions) return Equals((BCMetaDefinitions)obj);
            else return false;
        }

        public bool Equals(BCMetaDefinitions other)
        {
            if (other != null)
            {
                // Both the definitions and the selective lists must match; Version and
                // VersionTimeStamp are not compared.
                if (!DataComparationUtil.CompareList<MetaDefinition>(this.Data, other.Data)) return false;
                else return DataComparationUtil.CompareList<SelectiveList>(this.SelectiveLists, other.SelectiveLists);
            }
            else return false;
        }
    }

    [Serializable]
    [DataContract]
    public class BCUpdateContentResult : BroadcastEnvelope, IEquatable<BCUpdateContentResult>
    {
        public BCUpdateContentResult()
        {

        }

        [DataMember]
        public UpdateContentResult UpdateContentResult
        {
            get;
            set;
        }

        public void SetSuccess(bool success)
        {
            // Same finishing call as in BCCreateContentResult: it records the outcome and fixes
            // ProcessRuntime.
            OK = success;
            StopTimer();
        }

        public override bool Equals(object obj)
        {
            if (obj is BCUpdateContentResult) return Equals((BCUpdateContentResult)obj);
            else return false;
        }

        public bool Equals(BCUpdateContentResult toCompare)
        {
            if (toCompare != null)
            {
                if (this.UpdateContentResult != null)
                {
                    if (!this.UpdateContentResult.Equals(toCompare.UpdateContentResult)) return false;
                }
                else
                {
                    if (toCompare.UpdateContentResult != null) return false;
                }

                return true;
            }
            else
            {
                return false;
            }
        }
    }

    [Serializable]
    [DataContract]
    public class BCUpdateContentsResult : BroadcastEnvelope,IEquatable<BCUpdateContentsResult>
    {
        public BCUpdateContentsResult()
        {

        }

        [DataMember]
        public UpdateContentResult[] UpdateContentResults
        {
            get;
            set;
        }

        public void SetSuccess(bool success)
        {
            OK = success;
            StopTimer();
        }

        public override bool Equals(object obj)
        {
            if (obj is BCUpdateContentsResult) return Equals((BCUpdateContentsResult)obj);
            else return false;
        }

        public bool Equals(BCUpdateContentsResult toCompare)
        {
            if (toCompare != null)
            {
                // Only the results array is compared, through DataComparationUtil.CompareList.
                if (!DataComparationUtil.CompareList<UpdateContentResult>(this.UpdateContentResults, toCompare.UpdateContentResults)) return false;
    
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Base of every broadcast answer: it adds timing, a timestamp and customizing information to
    /// what ErrorContainer provides.
    /// </summary>
    [Serializable]
    [DataContract]
    public class BroadcastEnvelope : ErrorContainer
    {
        /// <summary>
        /// Backs TimeStamp: set to local time at construction and overwritten when a TimeStamp text
        /// is received.
        /// </summary>
        private DateTime m_start;
        /// <summary>
        /// Created by Init. It stays null on an instance that DataContractSerializer builds while
        /// reading, because that serializer does not run constructors, which is why StopTimer
        /// checks for null.
        /// </summary>
        private System.Diagnostics.Stopwatch stopWatch = null;
        private double m_duration = 0.0;
        /// <summary>
        /// "?" is the placeholder sent until SetEnvironmentInformation supplies a version number.
        /// </summary>
        private string m_versionNumber = "?";
        private DateTime m_environmentAliveSince = DateTime.MinValue;

        public BroadcastEnvelope()
        {
            Init();
        }

        /// <summary>
        /// Virtual and called from the base constructor, so an override runs before the derived
        /// constructor body. An override must call this implementation, or no stopwatch exists and
        /// ProcessRuntime stays 0.
        /// </summary>
        virtual protected void Init()
        {
            m_start = DateTime.Now;
            stopWatch = new System.Diagnostics.Stopwatch();
            stopWatch.Start();
        }

        /// <summary>
        /// The OK-Tag of the Answer. True, if the Answer was successful
        /// </summary>
        [DataMember]
        [System.ComponentModel.DefaultValue(false)]
        public bool OK
        {
            get;
            set;
        }

        /// <summary>
        /// How much records the server found.
        /// Denotes also the number of Data items.
        /// </summary>
        [DataMember()]
        virtual public int Records
        {
            get;
            set;
        }

        /// <summary>
        /// Timestamp of the Server Answer
        /// </summary>
        [DataMember]
        public string TimeStamp
        {
            get
            {
                // The timestamp reflects the local construction time, or the received value after
                // deserialization, formatted without a time zone.
                return m_start.ToString("yyyy.MM.dd HH:mm:ss");
            }
            set
            {
                // When the text does not match the pattern, TryParseExact sets m_start to
                // DateTime.MinValue, and the getter then returns "0001.01.01 00:00:00". With a
                // null provider, both the getter and the setter use the current culture, where ':'
                // stands for the culture's time separator.
                DateTime.TryParseExact(value, "yyyy.MM.dd HH:mm:ss", null, System.Globalization.DateTimeStyles.None, out m_start);
            }
        }

        /// <summary>
        /// Runtime of the Server Answer Request in milliseconds.
        /// </summary>
        [DataMember]
        public double ProcessRuntime
        {
            get
            {
                return m_duration;
            }
            set
            {
                m_duration = value;
            }
        }

        /// <summary>
        /// The version number of the current customizing.
        /// This information can be used to control automatic update mechanism for client side applications.
        /// You can use this information to cache the customizing on the client.
        /// </summary>
        [DataMember]
        public string CustomizingVersion
        {
            get
            {
                return m_versionNumber;
            }
            set
            {
                m_versionNumber = value;
            }
        }

        /// <summary>
        /// Gets the time period since when the environment is active and running.
        /// If the environment getts unloaded this value will be reset to DateTime.MinValue.
        /// </summary>
        [DataMember]
        public string EnvironmentAliveSince
        {
            get
            {
                // DateTime.MinValue marks "not set" and is reported as "?".
                if (m_environmentAliveSince > DateTime.MinValue)
                {
                    return m_environmentAliveSince.ToString("yyyy.MM.dd HH:mm:ss");
                }
                else
                {
                    return "?";
                }
            }
            // Received values are dropped, so a deserialized envelope reports "?" here unless
            // SetEnvironmentInformation is called on it.
            set
            {
                // Not used.
            }
        }

        virtual protected void StopTimer()
        {
            // A later call stops the stopwatch again and overwrites m_duration with the total time
            // elapsed since Init, because a stopped stopwatch keeps its elapsed time.
            if (stopWatch != null)
            {
                stopWatch.Stop();
                // ElapsedMilliseconds is a whole number, so an answer faster than a millisecond
                // reports 0.
                m_duration = stopWatch.ElapsedMilliseconds;
            }
        }

        /// <summary>
        /// Sets several environment information to the boradcast object,
        /// like the version number and the activation time stamp.
        /// </summary>
        /// <param name="environment">An instance of the current environment.</param>
        public virtual void SetEnvironmentInformation(CYVIVEX.Kernel.IUBIKEnvironment environment)
        {
            if (environment != null)
            {
                // Failures while reading the environment are ignored. If reading CreationTimeStamp
                // throws, the version number already read is kept.
                try
                {
                    m_versionNumber = environment.VersionNumber;
                    m_environmentAliveSince = environment.CreationTimeStamp;
                }
                catch (Exception)
                {
                }
            }
        }
    }

    [Serializable]
    [DataContract]
    public abstract class DTOInstance
    {
        protected ServiceVersions ServiceVersion
        {
            get;
            set;
        }

        protected DTOInstance()
        {
        }
    }

    public class ContentDefinition : IEquatable<ContentDefinition>
    {
        public ContentDefinition()
        {
        }

        /// <summary>
        /// Copies identity data from the content. A null content leaves every property null, and
        /// MetaClassID stays null when the content has no meta class; IDs are GUIDs in their
        /// default string form.
        /// </summary>
        public ContentDefinition(CYVIVEX.Content.IContentClass content)
        {
            if (content != null)
            {
                this.ID = content.UID.ToString();
                this.Name = content.Name;
                this.Description = content.Description;

                if (content.MetaClass != null)
                {
                    this.MetaClassID = content.MetaClass.UID.ToString();
                }
            }
        }

        /// <summary>
        /// The ID of the content.
        /// </summary>
        [DataMember]
        public string ID
        {
            get;
            set;
        }

        /// <summary>
        /// The ID of the content's meta definition.
        /// </summary>
        [DataMember]
        public string MetaClassID
        {
            get;
            set;
        }

        /// <summary>
        /// The internal name of the content.
        /// </summary>
        [DataMember]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// (Optional) A short description for the content.
        /// </summary>
        [DataMember]
        public string Description
        {
            get;
            set;
        }
        public override bool Equals(object obj)
        {
            if (obj is ContentDefinition) return Equals((ContentDefinition)obj);
            else return false;
        }

        public bool Equals(ContentDefinition toCompare)
        {
            // All four strings must match under case-sensitive ordinal comparison, and two nulls
            // count as equal.
            if (toCompare != null)
            {
                if (this.ID != null)
                {
                    if (!this.ID.Equals(toCompare.ID)) return false;
                }
                else
                {
                    if (toCompare.ID != null) return false;
                }

                if (this.MetaClassID != null)
                {
                    if (!this.MetaClassID.Equals(toCompare.MetaClassID)) return false;
                }
                else
                {
                    if (toCompare.MetaClassID != null) return false;
                }

                if (this.Name != null)
                {
                    if (!this.Name.Equals(toCompare.Name)) return false;
                }
                else
                {
                    if (toCompare.Name != null) return false;
                }

                if (this.Description != null)
                {
                    if (!this.Description.Equals(toCompare.Description)) return false;
                }
                else
                {
                    if (toCompare.Description != null) return false;
                }

                return true;
            }
            else
            {
                return false;
            }
        }
    }

    [DataContract]
    public class CreateContentResult : UpdateContentResult, IEquatable<CreateContentResult>
    {
        /// <summary>
        /// True, if the content was newly created.
        /// </summary>
        [DataMember]
        public bool Created
        {
            get;
            set;
        }

        /// <summary>
        /// The UID of the content if copied
        /// </summary>
        [DataMember]
        public Guid OriginID
        {
            get;
            set;
        }

        /// <summary>
        /// This overrides object.Equals, so calls through an object or base reference also
        /// compare the Created flag.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is CreateContentResult) return Equals((CreateContentResult)obj);
            else return false;
        }

        public bool Equals(CreateContentResult toCompare)
        {
            if (toCompare != null)
            {
                // !this.Created == toCompare.Created is true exactly when the two flags differ,
                // since ! binds tighter than ==. OriginID is not part of the comparison, and the
                // rest is left to the base class.
                if (!this.Created == toCompare.Created) return false;
                else if (!base.Equals(toCompare)) return false;

                return true;
            }
            else
            {
                return false;
            }
        }

    }
}
