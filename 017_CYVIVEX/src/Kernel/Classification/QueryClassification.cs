/*
 * Base classification for query content, identified by a fixed GUID. Its only processor is a
 * QueryClassificationProcessor bound to the content. PropertyRelatedHierarchy answers by whether
 * the content fulfils this classification.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Abstract.Content;

using CYVIVEX.Library;
using CYVIVEX.Library.Classes;
using CYVIVEX.Library.Interfaces;


namespace CYVIVEX.Kernel.Classification
{
    internal class QueryClassification : BaseClassification, IQueryClassification
    {
        public readonly static Guid GUID = new Guid("BA732E84-58C6-4859-A8D0-97770D7DB8A9");

        public QueryClassification(string sessionId)
            : base(sessionId)
        { }

        #region BaseClassification Members
        public override IEnumerable<IClassificationProcessor> GetProcessors(IWinXContent content)
        {
            // The processor is bound to both the content and this classification.
            var queryClassProcessor = new QueryClassificationProcessor(content, this);
            if (queryClassProcessor != null)
            {
                return new List<IClassificationProcessor>() { queryClassProcessor };
            }

            return base.GetProcessors(content);
        }
        #endregion

        #region IClassification Members
        public override Guid ClassificationUID
        {
            get { return QueryClassification.GUID; }
        }
        #endregion

        #region IClassification Members
        /// <summary>
        /// Returns FullfilledBy(content), the base check of whether the content meets this
        /// classification.
        /// </summary>
        public override Boolean PropertyRelatedHierarchy(IWinXContent content)
        {
            return FullfilledBy(content);
        }
        #endregion
    }
}
