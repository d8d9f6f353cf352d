/*
 * Contract for loading entity and property definitions by lists of Guids over a given
 * SqlConnection, returned together as one collection of differentiable items.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using CYVIVEX.Data.DynamicLiveMode.Analysis;

namespace CYVIVEX.Data.DynamicLiveMode.DAO {
    public interface IModelProvider {
        ICollection<IDifferentiable> GetEntityAndPropertyDefinitions(
            IEnumerable<Guid> entityUids, IEnumerable<Guid> propertyUids,
            SqlConnection connection);
    }
}
