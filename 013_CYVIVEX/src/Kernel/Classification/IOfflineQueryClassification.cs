/*
 * Reads a query content's list of nullable meta class Guids, and returns the Guids of queries
 * matching a set of target meta definitions.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IOfflineQueryClassification : IClassification
    {
        bool TryGetMetaClassIds(IContent content, out IList<Guid?> metaClassIds);

        ISet<Guid> GetQueriesByTargetTypes(IEnumerable<IMetaDefinition> metaDefs);
    }
}
