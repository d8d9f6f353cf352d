using CYVIVEX.Content.ACM;
using CYVIVEX.Service;
using CYVIVEX.Service.DTO.V240;
using CyvivexContent = CYVIVEX.Service.DTO.V240.CyvivexContent;
using System;
using System.Linq;
using CYVIVEX.Document;
using CYVIVEX.Content;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Class for Object container Classification
    /// </summary>
    public class ObjectContainerClassification : AutonomousClassification, IViewCacheRelevantClassification
    {
        /// <summary>
        /// Static classification guid
        /// </summary>
        public static Guid GUID = new Guid("8A44BD53-78F2-4D84-9D47-C3BD4C005553");

        /// <summary>
        /// Type-Based-Function to ensure a high type safety.
        /// </summary>
        /// <param name="environment">Environment to use</param>
        public ObjectContainerClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            // The names are set through a virtual method so that derived classes can replace them
            // while keeping both constructors.
            SetNames();
        }

        /// <summary>
        /// Constructor using the given classification identifier
        /// </summary>
        /// <param name="id">Identifier for the classification</param>
        /// <param name="environment">Environment to use</param>
        public ObjectContainerClassification(Guid id, CYVIVEXEnvironment environment) : base(id, environment)
        {
            SetNames();
        }

        /// <summary>
        /// method for setting codename, coded description and coded namespace
        /// </summary>
        protected virtual void SetNames()
        {
            this.CodedName = "SYSCLS_OBJECTCONTAINER";
            this.CodedNamespace = "System.Classification.Content";
            this.CodedDescription = "Object container classification object";
        }

        /// <summary>
        /// Gets the System.UpdateOnChildChangedClassification object instance, which this classification is derived from.
        /// </summary>
        public override MetaClass Inheritance
        {
            // The parent is looked up through the data factory on every read rather than stored,
            // and assigning a parent throws.
            get
            {
                return Environment.CYVIVEXDataFactory().MetaClass(UpdateOnChildChangedClassification.GUID);
            }
            set { throw new NotSupportedException(); }
        }


        /// <summary>
        /// Sets the given thumbnail to the given container if and only if both objects are not null. 
        /// </summary>
        /// <param name="content">The container in which the given thumbnail should be included.</param>
        /// <param name="children">The corresponding child-documents.</param>
        /// <param name="session">Session to use</param>
        public void SetAdditionalInformation(CyvivexContent content, CyvivexContent[] children, IUBIKSession session)
        {
            // A null container or child array leaves the content unchanged.
            if (content != null && children != null)
            {
                PngIconPropertyValue thumbNailProperty;

                if (TryGetThumbnailProperty(content, out thumbNailProperty))
                {
                    // The first child document with a non-empty thumbnail wins; later children are
                    // never looked at, so child order decides the thumbnail.
                    foreach (CyvivexContent child in children)
                    {
                        // Children without an origin object, or whose origin is not a document,
                        // are skipped.
                        if (child.OriginContent != null)
                        {
                            DocumentClass doc = child.OriginContent as DocumentClass;
                            if (doc != null)
                            {
                                string thumbnail = doc.ThumbnailImage;
                                if (!string.IsNullOrEmpty(thumbnail))
                                {
                                    PngIconData thumbNailIconData = new PngIconData();
                                    // The stored thumbnail is Base64 text; malformed text makes
                                    // this conversion throw a FormatException and nothing is set.
                                    thumbNailIconData.Value = System.Convert.FromBase64String(thumbnail);

                                    thumbNailProperty.SetValue(thumbNailIconData);
                                    // The source document uid and its thumbnail text are recorded
                                    // as version information, so a changed child thumbnail changes
                                    // the container's version.
                                    content.AddAdditionalVersionInfo(doc.UID, thumbnail);
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the thumbnail of the given content from the first child document with a non-empty thumbnail, if the content has a thumbnail property.
        /// </summary>
        /// <param name="content">The CyvivexContent object to set the additional information</param>
        /// <param name="context">context for a better performance</param>
        /// <param name="session">Session to use</param>
        /// <param name="avoidRecursion">Specifies if redundant calculations should be avoided</param>
        public override void SetAdditionalInformation(CyvivexContent content, Context context, CYVIVEXSession session, bool avoidRecursion = false)
        {
            // Nothing is done when recursion is to be avoided, because reading the next content
            // level is the costly step.
            if (content != null && context != null && !avoidRecursion)
            {
                PngIconPropertyValue thumbNailProperty;

                // check whether thumbnail property exists
                if (TryGetThumbnailProperty(content, out thumbNailProperty))
                {
                    // Children are read one level below the content through the context.
                    CYVIVEXClassList<ContentClass> docs = context.NextContentLevel(content, null, false);
                    if (docs != null)
                    {
                        foreach (DocumentClass doc in docs.ConvertToDocuments())
                        {
                            string thumbnail = doc.ThumbnailImage;
                            if (!string.IsNullOrEmpty(thumbnail))
                            {
                                PngIconData thumbNailIconData = new PngIconData();
                                thumbNailIconData.Value = System.Convert.FromBase64String(thumbnail);

                                thumbNailProperty.SetValue(thumbNailIconData);
                                content.AddAdditionalVersionInfo(doc.UID, thumbnail);
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// method for getting thumbnailedDocumentClassification meta property
        /// </summary>
        /// <param name="content">The CyvivexContent object with thumbnail propy</param>
        /// <param name="thumbNailProperty">variable with thumbNailProperty</param>
        /// <returns>true or false</returns>
        private bool TryGetThumbnailProperty(CyvivexContent content, out PngIconPropertyValue thumbNailProperty)
        {
            // The out value is null whenever false is returned.
            thumbNailProperty = null;
            if (content != null && content.PropertyValues != null)
            {
                // Only the first matching property is returned; further thumbnail properties are
                // ignored.
                foreach (PropertyValue propertyValue in content.PropertyValues)
                {
                    if (IsThumbnailProperty(propertyValue))
                    {
                        thumbNailProperty = (PngIconPropertyValue)propertyValue;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// method for checking propertyName is Thumbnail
        /// </summary>
        /// <param name="propertyValue">Value of thumbnail property</param>
        /// <returns>true or false</returns>
        private bool IsThumbnailProperty(PropertyValue propertyValue)
        {
            // A property only counts when it is a PNG icon value and its metaproperty name matches
            // the thumbnailed document name exactly, with case mattering.
            if (propertyValue != null && propertyValue is PngIconPropertyValue && propertyValue.MetaPropertyTag != null && !string.IsNullOrEmpty(propertyValue.MetaPropertyTag.Name) && propertyValue.MetaPropertyTag.Name.Equals(ThumbnailedDocumentClassification.THUMBNAIL_PROPERTY_NAME))
            {
                return true;
            }
            return false;
        }
    }
}
