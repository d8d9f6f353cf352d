/*
 * Marker classification with only its fixed identifier and no declared property names or
 * accessors; content either fulfils it or not.
 */
using System;

using CYVIVEX.Abstract.Content;

using Lib=CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.Kernel.Classification
{
    public class HasAlternativeChildClassification : BaseClassification, IHasAlternativeChildClassification
    {
        public static Guid GUID = new Guid("35BF98B8-8C54-4876-B2A4-1F852793A54C");

        public override Guid ClassificationUID
        {
            get { return HasAlternativeChildClassification.GUID; }
        }
    }
}
