/*
 * Base contract of the classifications here. It decides which meta definitions define it and which
 * contents fulfil it, and creates per-content processors. It also flags property-related hierarchy
 * and tells which properties of a content belong to it. It can be reset.
 */
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IClassification
    {
        void Reset();

        IEnumerable<IClassificationProcessor> GetProcessors(IContent content);

        bool DefinedBy(IMetaDefinition metaDefinition);

        IEnumerable<IMetaDefinition> DefinedBy(IEnumerable<IMetaDefinition> metaDefinitions);

        bool FullfilledBy(IContent content);

        /// <summary>
        /// The generic overload hands back the matching contents typed as T rather than as
        /// IContent.
        /// </summary>
        IEnumerable<T> FullfilledBy<T>(IEnumerable<IContent> contents);

        bool PropertyRelatedHierarchy(IContent content);

        bool IsClassificationProperty(IProperty property, IContent content);
    }
}
