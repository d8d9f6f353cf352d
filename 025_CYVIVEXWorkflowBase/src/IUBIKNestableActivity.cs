/*
 * Gives an activity a fixed Guid that NestedExecutionProperty uses as the key for that activity's
 * data.
 */
using System;
using System.Activities;

namespace CYVIVEX.WorkflowBase
{
    public interface IUBIKNestableActivity
    {
        Guid ExecutionId { get; }
    }

}
