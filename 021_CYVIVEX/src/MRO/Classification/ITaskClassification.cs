/*
 * Extends the base MRO classification for tasks: it returns the property relevant to a task, tests
 * whether the task is finished, and resets it.
 */
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.MRO.Classification
{
    public interface ITaskClassification : IBaseMROClassification
    {
        IProperty TaskRelevantProperty(IContent task);

        bool TaskIsFinished(IContent task);
        bool ResetTask(IContent task);
    }
}
