/*
 * Classification that reports a fixed identifier and, on each GetProcessors call, returns a single
 * new UnlockByScanClassificationProcessor bound to the given content and this classification, so
 * each registration gets its own processor.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.WinX.Utility.ClassificationProcessor;


namespace CYVIVEX.Kernel.Classification
{
    class UnlockByScanClassification : BaseClassification, IUnlockByScanClassification
    {
        public static Guid GUID = new Guid("71C906EA-F7F9-4971-BB32-C616EE4A2566");
        public override Guid ClassificationUID { get { return GUID; } }


        public override IEnumerable<IClassificationProcessor> GetProcessors(IContent content)
        {
            return new IClassificationProcessor[] { new UnlockByScanClassificationProcessor(content, this) };
        }
    }
}
