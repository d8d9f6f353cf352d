/*
 * Links content to an icon by storing the icon's identifier in the ICONID property, rather than by
 * holding image data.
 */
using System;

using CYVIVEX.Abstract.Content;

using Lib=CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.Kernel.Classification
{
    public class ObjectWithIconClassification : BaseClassification, IObjectWithIconClassification
    {
        public static Guid GUID = new Guid("DBDB7158-F5B3-43E6-B50B-3D3C90206A58");

        public static string ICON_PROPERTY_NAME = "ICONID";

        public override Guid ClassificationUID
        {
            get { return ObjectWithIconClassification.GUID; }
        }
       
        /// <summary>
        /// Returns false and Guid.Empty both for a missing property and for a stored null. A true
        /// result carries the stored identifier as it is.
        /// </summary>
        public bool TryGetIconID(IContent content, out Guid uid)
        {
            uid = Guid.Empty;

            Guid? id=null;

            if (TryGetValue<Guid?>(content, out id, ObjectWithIconClassification.ICON_PROPERTY_NAME))
            {
                if (id.HasValue)
                {
                    uid = id.Value;
                    return true;
                }
            }

            return false;
        }
    }
}
