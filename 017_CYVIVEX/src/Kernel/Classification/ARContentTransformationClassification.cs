using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Reads AR content placement from classified content: translation, rotation in radians, scale
    /// and facing the camera. The translation UID also serves as the main classification UID.
    /// </summary>
    public class ARContentTransformationClassification : BaseClassification, IARContentTransformationClassification
    {
        public static Guid ARCONTENT_TRANSLATION = new Guid("b0d8a6ac-2120-497e-8fd5-ac240b524312");
        public static Guid ARCONTENT_ROTATION = new Guid("ae66b7ee-3068-44c3-8bf9-451b9cd3f560");
        public static Guid ARCONTENT_SCALE = new Guid("27263c26-5339-484e-9efc-a300f37952a3");
        
        public static string TRANSLATIONX_PROPERTY = "TRANSLATIONX";
        public static string TRANSLATIONY_PROPERTY = "TRANSLATIONY";
        public static string TRANSLATIONZ_PROPERTY = "TRANSLATIONZ";
        public static string ROTATIONX_PROPERTY = "ROTATIONX";
        public static string ROTATIONY_PROPERTY = "ROTATIONY";
        public static string ROTATIONZ_PROPERTY = "ROTATIONZ";
        public static string SCALEX_PROPERTY = "SCALEX";
        public static string ISFACINGCAMERA_PROPERTY = "ISFACINGCAMERA";

        /// <summary>
        /// Scale used when SCALEX is missing.
        /// </summary>
        private static double DEFAULT_SCALE = 0.2;

        public ARContentTransformationClassification(string sessionId) : base(sessionId)
        {
        }

        public override Guid ClassificationUID => ARCONTENT_TRANSLATION;

        /// <summary>
        /// Calculates the transformation rotation for AR content.
        /// </summary>
        /// <param name="content">The winxcontent in which the properties will be searched.</param>
        /// <returns>Returns 3 double values representing a matrix for rotation</returns>
        public double[] GetARContentRotation(IWinXContent content)
        {
            double? rotation_x;
            TryGetValue(content, ROTATIONX_PROPERTY, out rotation_x);
            double? rotation_y;
            TryGetValue(content, ROTATIONY_PROPERTY, out rotation_y);
            // The 0.0 start value has no effect, because the out argument is always assigned by
            // the call.
            double? rotation_z = 0.0;
            TryGetValue(content, ROTATIONZ_PROPERTY, out rotation_z);

            return new double[] { rotation_x.HasValue ? rotation_x.Value * (Math.PI / 180) : 0.0,
                                  rotation_y.HasValue ? rotation_y.Value * (Math.PI / 180) : 0.0,
                                  rotation_z.HasValue ? rotation_z.Value * (Math.PI / 180) : 0.0 };
        }

        /// <summary>
        /// Calculates the transformation scale for AR content.
        /// </summary>
        /// <param name="content">The winxcontent in which the properties will be searched.</param>
        /// <returns>Returns the scale as double value</returns>
        public double GetARContentScale(IWinXContent content)
        {
            // Returns SCALEX exactly as stored, with no range check, so 0 or negative values pass
            // through. If it is absent the result is 0.2.
            double? scale_x = null;
            TryGetValue(content, SCALEX_PROPERTY, out scale_x);
            if (!scale_x.HasValue)
            {
                return DEFAULT_SCALE;
            }
            return scale_x.Value;
        }

        /// <summary>
        /// Calculates the transformation translation for AR content.
        /// </summary>
        /// <param name="content">The winxcontent in which the properties will be searched.</param>
        /// <returns>Returns 3 double values representing x,y,z coordinates.</returns>
        public double[] GetARContentTranslation(IWinXContent content)
        {
            double? translation_x;
            TryGetValue(content, TRANSLATIONX_PROPERTY, out translation_x);
            double? translation_y;
            TryGetValue(content, TRANSLATIONY_PROPERTY, out translation_y);
            double? translation_z = 0.0;
            TryGetValue(content, TRANSLATIONZ_PROPERTY, out translation_z);

            return new double[]{translation_x.HasValue ? translation_x.Value : 0.0,
                                translation_y.HasValue ? translation_y.Value : 0.0,
                                translation_z.HasValue ? translation_z.Value : 0.0 };
        }

        /// <summary>
        /// Check if the given content is facing camera.
        /// </summary>
        /// <param name="content">The wixcontent to examine.</param>
        /// <returns>True if the ISFACINGCAMERA property is set to true. False otherwise.</returns>
        public bool IsARContentFacingCamera(IWinXContent content)
        {
            // A missing or null property counts as not facing the camera.
            bool? isfacingcamera = null;
            TryGetValue(content, ISFACINGCAMERA_PROPERTY, out isfacingcamera);
            if(!isfacingcamera.HasValue)
            {
                return false;
            }
            return isfacingcamera.Value;
        }

        /// <summary>
        /// Check if the given content concerns the rotation of ARContent.
        /// </summary>
        /// <param name="content">The content to examine.</param>
        /// <returns>True if the content has ARCONTENT_ROTATION set as one of its classifications. False otherwise.</returns>
        public bool IsARContentRotationObject(IWinXContent content)
        {
            return FullfillsClassification(content, ARCONTENT_ROTATION);
        }

        /// <summary>
        /// Check if the given content concerns the scaling of ARContent.
        /// </summary>
        /// <param name="content">The content to examine.</param>
        /// <returns>True if the content has ARCONTENT_SCALE set as one of its classifications. False otherwise.</returns>
        public bool IsARContentScaleObject(IWinXContent content)
        {
            return FullfillsClassification(content, ARCONTENT_SCALE);
        }

        /// <summary>
        /// Check if the given content concerns the translation of ARContent.
        /// </summary>
        /// <param name="content">The content to examine.</param>
        /// <returns>True if the content has ARCONTENT_TRANSLATION set as one of its classifications. False otherwise.</returns>
        public bool IsARContentTranslationObject(IWinXContent content)
        {
            return FullfillsClassification(content, ARCONTENT_TRANSLATION);
        }

        /// <summary>
        /// These names must match the constants read above, or those values are not loaded ahead of
        /// use.
        /// </summary>
        protected override IEnumerable<string> PropertiesToPreload
        {
            get
            {
                return new string[] {   TRANSLATIONX_PROPERTY,
                                        TRANSLATIONY_PROPERTY,
                                        TRANSLATIONZ_PROPERTY,
                                        ROTATIONX_PROPERTY,
                                        ROTATIONY_PROPERTY,
                                        ROTATIONZ_PROPERTY,
                                        SCALEX_PROPERTY,
                                        ISFACINGCAMERA_PROPERTY };
            }
        }
    }
}
