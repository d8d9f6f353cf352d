/*
 * Binds a fixed Situation to a two-argument collect callback so it can be passed where a
 * one-argument element callback is expected. GetCollectAction returns the Collect method as a
 * delegate, which forwards each element together with the stored situation.
 */
using System;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels
{
    public class CollectSmartModelActionProvider
    {
        private Action<ElementViewModel, Situation> _collectAction = null;
        private Situation _situation = null;
        public CollectSmartModelActionProvider(Situation situation, Action<ElementViewModel, Situation > collectAction)
        {
            _collectAction = collectAction;
            _situation = situation;
        }

        public Action<ElementViewModel> GetCollectAction()
        {
            return Collect;
        }

        public void Collect(ElementViewModel model)
        {
            _collectAction(model, _situation);
        }
    }
}
