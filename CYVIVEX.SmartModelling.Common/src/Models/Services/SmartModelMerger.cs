using System.Linq;

namespace CYVIVEX.SmartModelling.Common.Models.Services
{
    /// <summary>
    /// Merges one situation into another so that each kernel object is there once.
    /// </summary>
    public static class SmartModelMerger
    {
        /// <summary>
        /// Adds the source's models to the target's, each unless the target already holds a model
        /// for the same object (SoftEquals; the one already there is kept), and likewise the
        /// deleted ones. A model deleted in the source leaves the target's models. Returns the
        /// target.
        /// </summary>
        public static Situation Merge(Situation source, Situation target)
        {
            if (source == null || target == null) return target;

            foreach (var deleted in source.Deleted.ThreadsafeCopy())
            {
                target.AllModels.RemoveAll(m => m.SoftEquals(deleted));
                if (!target.Deleted.Any(m => m.SoftEquals(deleted)))
                    target.Deleted.Add(deleted);
            }

            foreach (var model in source.AllModels.ThreadsafeCopy())
            {
                if (source.Deleted.Any(m => m.SoftEquals(model))) continue;
                if (!target.AllModels.Any(m => m.SoftEquals(model)))
                    target.AllModels.Add(model);
            }
            return target;
        }
    }
}
