/*
 * Defines an in-memory store of meta definitions keyed by Guid, with single and batch adds, lookup
 * and clearing.
 */
namespace CYVIVEX.DataProvider.Interfaces
{
    using System;
    using System.Collections.Generic;

    using CYVIVEX.Abstract.Content;

    public interface IMetaDefinitionStorage
    {
        bool AddNewMetaDefinition(IMetaDefinition newMetaDefinition);

        void AddNewMetaDefinitions(IList<IMetaDefinition> newMetaDefinitions);

        IMetaDefinition GetMetaDefinition(Guid uid);

        IList<IMetaDefinition> GetMetaDefinitions();

        /// <summary>
        /// Overload that narrows the result to one kernel classification.
        /// </summary>
        IList<IMetaDefinition> GetMetaDefinitions(Kernel.Classification.IClassification classification);

        void Clear();

        int Count { get; }

        bool ContainsMetaDefinition(Guid uid);
    }
}
