/*
 * Marker classification for showing documents, identified by a fixed identifier; it declares no
 * properties and only reports its identifier.
 */
using CYVIVEX.Abstract.Content;
using System;

namespace CYVIVEX.Kernel.Classification
{
    public class ShowDocumentsClassification : BaseClassification, IShowDocumentsClassification
    {
        public static Guid GUID = new Guid ("3201EA50-88A8-4CB7-B3D7-2C9A1646167A");

        public override Guid ClassificationUID
        {
            get { return ShowDocumentsClassification.GUID; }
        }
    }
}
