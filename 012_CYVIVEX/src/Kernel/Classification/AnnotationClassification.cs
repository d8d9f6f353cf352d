/*
 * Defines two classifications in the annotation namespace, each registering a single meta
 * property: AnnotationClassification adds ANNOTATIONS and HotspotClassification adds HOTSPOTS.
 * Both pass a fixed GUID and the environment to the base, then set coded name, namespace and
 * description before calling DefineMetaProperties.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Classification object for flagging content as annotations
    /// </summary>
    public class AnnotationClassification : SystemClassification
    {
        public static Guid GUID = new Guid("D67975AA-1CD8-435A-814D-B81458134EEF");
        public AnnotationClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_ANNOTATION";
            CodedNamespace = "System.Classification.Annotation";
            CodedDescription = "Annotation Classification Object";

            //Add meta properties
            DefineMetaProperties(new List<Guid>
            {
                MP_ANNOTATIONS_GUID
            });
        }

        #region Annotation Field properties

        /// <summary>
        /// Name and meta property ID of the one property the annotation classification registers in
        /// its constructor.
        /// </summary>
        public static string ANNOTATION_PROPERTY_NAME = "ANNOTATIONS";
        public static readonly Guid MP_ANNOTATIONS_GUID = Guid.Parse("31e1b5f8-9d31-41be-9f22-3272ff708be7");

        #endregion
    }

    /// <summary>
    /// Classification object for generating a visual dependency between 2D document pages or
    /// 3D (SUBS) models and images and documents
    /// </summary>
    public class HotspotClassification : SystemClassification
    {
        /// <summary>
        /// Fixed identity handed to the base constructor together with the environment.
        /// </summary>
        public static Guid GUID = new Guid("5B984829-F0FB-4FF3-8067-845F2B06DD10");

        public HotspotClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_HOTSPOT";
            CodedNamespace = "System.Classification.Annotation";
            CodedDescription = "Hotspot Classification Object";

            //Add meta properties
            DefineMetaProperties(new List<Guid>
            {
                MP_HOTSPOTS_GUID
            });
        }

        #region HotspotClassification properties

        /// <summary>
        /// Name and meta property ID of the hotspot property; the constructor registers only this
        /// GUID.
        /// </summary>
        public static string HOTSPOT_PROPERTY_NAME = "HOTSPOTS";
        public static readonly Guid MP_HOTSPOTS_GUID = Guid.Parse("e53378d3-595f-4cb8-90b3-f5337054d66a");

        #endregion HotspotClassification properties
    }
}
