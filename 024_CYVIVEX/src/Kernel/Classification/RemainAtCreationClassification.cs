/*
 * Marker classification whose identifier is private, so outside code reaches it only through
 * ClassificationUID; it declares no property accessors.
 */
using System;

using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public class RemainAtCreationClassification : BaseClassification, IRemainAtCreationClassification
    {
        private static readonly Guid GUID = new Guid("8F341BB3-C50E-467F-8528-A38300BBC563");

        public override Guid ClassificationUID
        {
            get { return RemainAtCreationClassification.GUID; }
        }
    }
}
