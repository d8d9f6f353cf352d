/*
 * Declares a classification identified only by its fixed GUID, which ClassificationUID returns; it
 * adds no properties, preloads or methods beyond BaseClassification.
 */
using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Classification
{
    public class HasAlternativeChildClassification : BaseClassification, IHasAlternativeChildClassification
    {
        public static Guid GUID = new Guid("35BF98B8-8C54-4876-B2A4-1F852793A54C");

        public HasAlternativeChildClassification(string sessionId) : base(sessionId)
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
