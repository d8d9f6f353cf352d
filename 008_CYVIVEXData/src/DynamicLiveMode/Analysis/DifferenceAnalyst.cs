using System;
using System.Collections.Generic;
using CYVIVEX.Data.DynamicLiveMode.Analysis.DTO;

namespace CYVIVEX.Data.DynamicLiveMode.Analysis
{
    /// <summary>
    /// Compares the model elements that changed with the stored ones of the same kind and
    /// identifier and collects what differs.
    /// </summary>
    public class DifferenceAnalyst
    {
        /// <summary>
        /// Each changed element records its differences against its stored counterpart, or as new
        /// when there is none; stored elements without a changed counterpart are left alone.
        /// </summary>
        public DifferenceAnalysisResult GetDifferences(IEnumerable<IDifferentiable> changedDefinitions, IEnumerable<IDifferentiable> existingDefinitions)
        {
            if (changedDefinitions == null)
                throw new ArgumentNullException(nameof(changedDefinitions));

            var existing = new Dictionary<Tuple<Type, object>, IDifferentiable>();
            if (existingDefinitions != null)
            {
                foreach (IDifferentiable definition in existingDefinitions)
                {
                    existing[Tuple.Create(definition.GetType(), definition.Identifier)] = definition;
                }
            }

            var result = new DifferenceAnalysisResult();
            foreach (IDifferentiable definition in changedDefinitions)
            {
                IDifferentiable stored;
                existing.TryGetValue(Tuple.Create(definition.GetType(), definition.Identifier), out stored);
                definition.RecordDifferences(stored, ref result);
            }
            return result;
        }
    }
}
