/*
 * Marker classification with a fixed, read-only identifier and no accessors; whether content
 * fulfils it is decided entirely by the base class.
 */
using System;

using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public class PreloadChildrenClassification : BaseClassification, IPreloadChildrenClassification
    {
        public readonly static Guid GUID = new Guid("D552577B-CD1A-4479-A9BD-040DFDA8C9BE");

        public override Guid ClassificationUID
        {
            get { return PreloadChildrenClassification.GUID; }
        }
    }
}
