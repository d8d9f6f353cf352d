/*
 * Declares four system classifications for AR content: a reference, a rotation, a scale and a
 * translation. Each constructor passes its fixed GUID and the environment to the
 * SystemClassification base, sets a coded name, the shared ARMARKER namespace and a description,
 * and then registers meta property GUIDs through DefineMetaProperties. Each meta property GUID is
 * paired with a public name constant, so a property value can be matched either by its meta
 * property ID or by its name.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class ARContentReferenceClassifications : SystemClassification
    {
        /// <summary>
        /// Identity of this classification; the constructor hands it to the base, so every instance
        /// of this class shares the same UID.
        /// </summary>
        public static Guid GUID = new Guid("A1340DF9-8E7E-4DBD-B450-52531FB64610");
        public ARContentReferenceClassifications(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_ARCONTENTREFERENCE";
            CodedNamespace = "System.Classification.ARMARKER";
            CodedDescription = "Classification for AR Content Reference";

            //Add meta properties
            DefineMetaProperties(new List<Guid>
            {
                MP_ARCONTENT_GUID
            });
        }

        #region AR Content Reference properties

        /// <summary>
        /// Name and meta property ID of the only property this classification defines; the GUID is
        /// the one listed in the constructor.
        /// </summary>
        public static string ARCONTENT_REFERENCE_PROPERTY_NAME = "ARCONTENT";
        public static readonly Guid MP_ARCONTENT_GUID = Guid.Parse("4f2eda69-50f4-4193-8fc8-e59b015c4c37");

        #endregion
    }

    /// <summary>
    /// Classification for orienting AR content: three axis rotation values plus a flag for whether
    /// the content faces the camera, all four registered in the constructor.
    /// </summary>
    public class ARContentRotationClassification : SystemClassification
    {
        public static Guid GUID = new Guid("ae66b7ee-3068-44c3-8bf9-451b9cd3f560");
        public ARContentRotationClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_ARCONTENTROTATION";
            CodedNamespace = "System.Classification.ARMARKER";
            CodedDescription = "AR-Content rotation classification object";

            //Add meta properties
            DefineMetaProperties(new List<Guid>
            {
                MP_ROTATION_X_GUID,
                MP_ROTATION_Y_GUID,
                MP_ROTATION_Z_GUID,
                MP_ISFACINGCAMERA_GUID
            });
        }

        #region rotation properties

        /// <summary>
        /// Each axis has a name constant followed by its meta property GUID; the name and the GUID
        /// of a pair belong together when a property value is matched.
        /// </summary>
        public static string ROTATION_X_PROPERTY_NAME = "ROTATIONX";
        public static readonly Guid MP_ROTATION_X_GUID = Guid.Parse("6e662844-5589-4e34-a947-3f97be16b3a6");
        public static string ROTATION_Y_PROPERTY_NAME = "ROTATIONY";
        public static readonly Guid MP_ROTATION_Y_GUID = Guid.Parse("09081389-2a46-496d-a8db-ad2d67d2a5c8");
        public static string ROTATION_Z_PROPERTY_NAME = "ROTATIONZ";
        public static readonly Guid MP_ROTATION_Z_GUID = Guid.Parse("a80d14bc-d498-4057-bb61-e8eddef9340c");
        public static string IS_FACING_CAMERA_PROPERTY_NAME = "ISFACINGCAMERA";
        public static readonly Guid MP_ISFACINGCAMERA_GUID = Guid.Parse("e89e2ad4-598b-4e3d-bfd3-12fb95748847");

        #endregion
    }

    /// <summary>
    /// Scale classification that registers a single meta property for the X factor; no Y or Z scale
    /// properties are defined here.
    /// </summary>
    public class ARContentScaleClassification : SystemClassification
    {
        public static Guid GUID = new Guid("27263C26-5339-484E-9EFC-A300F37952A3");
        public ARContentScaleClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_ARCONTENTSCALE";
            CodedNamespace = "System.Classification.ARMARKER";
            CodedDescription = "AR-Content scale classification object";

            //Add meta properties
            DefineMetaProperties(new List<Guid>
            {
                MP_SCALE_X_GUID
            });
        }

        #region Scale properties

        public static string SCALE_X_PROPERTY_NAME = "SCALEX";
        public static readonly Guid MP_SCALE_X_GUID = Guid.Parse("153dc97a-a1c6-41e1-9e6f-389cf79cbd39");

        #endregion
    }

    /// <summary>
    /// Classification object which stores the absolute position of an AR-marker
    /// </summary>
    public class ARContentTranslationClassification : SystemClassification
    {
        /// <summary>
        /// Identity passed to the base; the three translation meta properties below are what the
        /// constructor registers.
        /// </summary>
        public static Guid GUID = new Guid("B0D8A6AC-2120-497E-8FD5-AC240B524312");
        public ARContentTranslationClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_ARCONTENTTRANSLATION";
            CodedNamespace = "System.Classification.ARMARKER";
            CodedDescription = "AR-Content translation classification object";

            //Add meta properties
            DefineMetaProperties(new List<Guid>
            {
                MP_TRANSLATION_X_GUID,
                MP_TRANSLATION_Y_GUID,
                MP_TRANSLATION_Z_GUID
            });
        }

        #region Translation properties

        /// <summary>
        /// X, Y and Z translation pairs, each a name constant followed by the meta property ID
        /// listed in the constructor.
        /// </summary>
        public static string TRANSLATION_X_PROPERTY_NAME = "TRANSLATIONX";
        public static readonly Guid MP_TRANSLATION_X_GUID = Guid.Parse("63e2a1a7-bee8-44fe-b437-7838192a6540");
        public static string TRANSLATION_Y_PROPERTY_NAME = "TRANSLATIONY";
        public static readonly Guid MP_TRANSLATION_Y_GUID = Guid.Parse("bb7a29fa-723a-4448-a611-1d3e929e8f00");
        public static string TRANSLATION_Z_PROPERTY_NAME = "TRANSLATIONZ";
        public static readonly Guid MP_TRANSLATION_Z_GUID = Guid.Parse("15730941-f1e3-4965-9010-e243d17a4122");

        #endregion
    }
}
