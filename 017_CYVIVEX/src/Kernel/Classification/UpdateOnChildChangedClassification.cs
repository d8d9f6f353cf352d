/*
 * Supplies each content with a single processor. Every GetProcessors call returns a new
 * one-element list holding a fresh UpdateOnChildChangedClassificationProcessor, bound to the given
 * content and to this classification instance.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class UpdateOnChildChangedClassification : CollectableClassification, IUpdateOnChildChangedClassification
    {
        public static Guid GUID = new Guid("C177B4C8-A568-4D33-8A21-A3BC807083A7");

        public UpdateOnChildChangedClassification(string sessionId) : base(sessionId)
        {
        }
        public override Guid ClassificationUID
        {
            get
            {
                return GUID;
            }
        }

        public override IEnumerable<IClassificationProcessor> GetProcessors(Library.Interfaces.IWinXContent content)
        {
            List<IClassificationProcessor> processors = new List<IClassificationProcessor>();
            processors.Add(new UpdateOnChildChangedClassificationProcessor(content, this));
            return processors;
        }
    }
}
