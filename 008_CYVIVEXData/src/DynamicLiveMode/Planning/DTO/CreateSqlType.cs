/*
 * Adaption plan step identified only by an entity definition id.
 */
using System;
using CYVIVEX.Data.DynamicLiveMode.Analysis.DTO;

namespace CYVIVEX.Data.DynamicLiveMode.Planning.DTO
{
    public class CreateSqlType : AdaptionStep
    {
        public Guid EntityDefinitionId { get; set; }
    }
}
