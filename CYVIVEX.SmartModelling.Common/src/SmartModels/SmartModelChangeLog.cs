using System.Collections.Generic;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.SmartModels.Delta;

namespace CYVIVEX.SmartModelling.Common.SmartModels
{
    /// <summary>
    /// The changes one edit made to the smart models, in the order they were made. A definite log
    /// holds changes already made to the models; the others describe changes still to be decided.
    /// </summary>
    public class SmartModelChangeLog : List<SmartModelChange>
    {
        public SmartModelChangeLog()
        {
        }

        public SmartModelChangeLog(bool isDefinite)
        {
            IsDefinite = isDefinite;
        }

        public bool IsDefinite { get; private set; }

        /// <summary>
        /// Records a change; a null model records nothing.
        /// </summary>
        public void Add(SMObject smartModel, ISpecificChange change)
        {
            if (smartModel != null)
                Add(new SmartModelChange(smartModel, change));
        }
    }
}
