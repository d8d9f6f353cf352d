/*
 * Marks collectable content that is unlocked by scanning and supplies one
 * UnlockByScanClassificationProcessor bound to the given content and to this classification.
 */
using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Classification
{
    internal class UnlockByScanClassification : CollectableClassification, IUnlockByScanClassification
    {
        public static Guid GUID = new Guid("71C906EA-F7F9-4971-BB32-C616EE4A2566");
        public override Guid ClassificationUID { get { return GUID; } }

		public UnlockByScanClassification(string sessionId)
            : base(sessionId)
        {
        }

		public override System.Collections.Generic.IEnumerable<IClassificationProcessor> GetProcessors(IWinXContent content)
		{
			// Creates a new processor array on each call, so processors are not shared between
			// calls or contents.
			return new IClassificationProcessor[] { new CYVIVEX.Utility.ClassificationProcessor.UnlockByScanClassificationProcessor(content, this) };
		}
    }
}
