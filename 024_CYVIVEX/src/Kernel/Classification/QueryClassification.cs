/*
 * Base classification for queries: it supplies a QueryClassificationProcessor for content, and it
 * makes the property-related hierarchy depend on whether the content fulfils this classification.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Contract;

namespace CYVIVEX.Kernel.Classification
{
    class QueryClassification : BaseClassification, IQueryClassification
    {
        public static Guid GUID = new Guid("BA732E84-58C6-4859-A8D0-97770D7DB8A9");

        /// <summary>
        /// Yields a one-element array holding a processor built from the given content and this
        /// classification.
        /// </summary>
        public override IEnumerable<IClassificationProcessor> GetProcessors(CYVIVEX.Abstract.Content.IContent content)
        {
            QueryClassificationProcessor processor = new QueryClassificationProcessor(content, this);
            if (processor != null)
            {
                return new IClassificationProcessor[] { processor };
            }
            else
            {
                return base.GetProcessors(content);
            }
        }

        public override Guid ClassificationUID
        {
            get
            {
                return GUID;
            }
        }

        /// <summary>
        /// Answers exactly as FullfilledBy does for the same content, with no extra checks.
        /// </summary>
        public override bool PropertyRelatedHierarchy(CYVIVEX.Abstract.Content.IContent content)
        {
            return FullfilledBy(content);
        }
    }
}
