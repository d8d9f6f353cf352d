/*
 * Marker classification for showing properties, identified by a fixed identifier; it declares no
 * properties and only reports its identifier.
 */
using CYVIVEX.Abstract.Content;
using System;

namespace CYVIVEX.Kernel.Classification
{
    public class ShowPropertiesClassification : BaseClassification, IShowPropertiesClassification
    {
        public static Guid GUID = new Guid ("F47ABD78-2EFF-493E-8D00-9A99D4F745A7");

        public override Guid ClassificationUID
        {
            get { return ShowPropertiesClassification.GUID; }
        }
    }
}
