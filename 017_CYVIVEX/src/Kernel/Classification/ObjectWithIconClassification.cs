/*
 * Reads the Guid of the icon object assigned to a content from its ICONID property and records
 * that link with the icon classification.
 */
using System;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public class ObjectWithIconClassification : BaseClassification, IObjectWithIconClassification
    {
        public static Guid GUID = new Guid("DBDB7158-F5B3-43E6-B50B-3D3C90206A58");
        public static string ICON_PROPERTY_NAME = "ICONID";

        public ObjectWithIconClassification(string sessionId) : base(sessionId)
        {
        }

        public override Guid ClassificationUID
        {
            get
            {
                return GUID;
            }
        }
        
        public bool TryGetIconID(IContent content, out Guid uid)
        {
            uid = default(Guid);
            Guid? icon;
            if (TryGetValue(content, out icon, ICON_PROPERTY_NAME) && icon != null)
            {
                uid = icon.Value;
                // Reading also registers the content as a user of that icon, so it is notified
                // when the icon object registers; this step is skipped when no manager or icon
                // classification is available.
                ClassificationManager?.GetIconClassification()?.ReportObjectWithIcon(icon.Value, content.UID);
                return true;
            }
            return false;
        }
    }
}
