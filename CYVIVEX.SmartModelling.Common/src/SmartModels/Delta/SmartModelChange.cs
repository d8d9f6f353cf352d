using CYVIVEX.SmartModelling.Common.Models;

namespace CYVIVEX.SmartModelling.Common.SmartModels.Delta
{
    /// <summary>
    /// One recorded change: which model changed and how.
    /// </summary>
    public class SmartModelChange
    {
        public SmartModelChange(SMObject smartModel, ISpecificChange change)
        {
            SmartModel = smartModel;
            Change = change;
        }

        public SMObject SmartModel { get; private set; }

        public ISpecificChange Change { get; private set; }
    }
}
