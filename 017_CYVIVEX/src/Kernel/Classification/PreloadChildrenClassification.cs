/*
 * Declares a classification identified only by its fixed GUID; it inherits all behaviour from
 * BaseClassification and adds no properties or methods.
 */
using System;

namespace CYVIVEX.Kernel.Classification
{
    public class PreloadChildrenClassification : BaseClassification, IPreloadChildrenClassification
    {
        public static readonly Guid GUID = new Guid("D552577B-CD1A-4479-A9BD-040DFDA8C9BE");

        public PreloadChildrenClassification(string sessionId) : base(sessionId)
        {
        }
        public override Guid ClassificationUID
        {
            get
            {
                return GUID;
            }
        }
    }
}
