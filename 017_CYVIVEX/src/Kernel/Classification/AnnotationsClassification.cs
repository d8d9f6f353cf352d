/*
 * Stores and reads per-content annotation bytes in the ANNOTATIONS property, which holds them
 * inside a PngIconData wrapper whose Value is the raw byte array. Both methods go through
 * TryGetProperty, and their return value tells whether the property exists on the content.
 */
using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Service;

namespace CYVIVEX.Kernel.Classification
{
    public class AnnotationsClassification : BaseClassification , IAnnotationsClassification
    {
        public static Guid GUID = new Guid("D67975AA-1CD8-435A-814D-B81458134EEF");

        public static string ANNOTATION_PROPERTY_NAME = "ANNOTATIONS";

        public AnnotationsClassification(string sessionId) : base(sessionId)
        {
        }
        public override Guid ClassificationUID
        {
            get
            {
                return GUID;
            }
        }

        /// <summary>
        /// Returns false when the property is missing or its wrapper is null; a wrapper that holds
        /// no bytes still yields true with annotations set to null.
        /// </summary>
        public virtual bool TryGetAnnotations(IContent content, out byte[] annotations)
        {
            annotations = null;
            IProperty<PngIconData> IconDataProperty;
            if (TryGetProperty(content, ANNOTATION_PROPERTY_NAME, out IconDataProperty) && IconDataProperty.Value != null)
            {
                annotations = IconDataProperty.Value.Value;
                return true;
            }
            return false;
        }

        public virtual bool TrySetAnnotations(IContent content, byte[] annotations)
        {
            IProperty<PngIconData> IconDataProperty;
            if (TryGetProperty(content, ANNOTATION_PROPERTY_NAME, out IconDataProperty))
            {
                // The wrapper is replaced rather than edited, so any previous bytes are discarded;
                // when the property is absent, nothing changes and false is returned.
                IconDataProperty.Value = new PngIconData();
                IconDataProperty.Value.Value = annotations;

                return true;
            }
            return false;
        }
    }
}
