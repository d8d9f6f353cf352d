/*
 * Receives search results in one call, as a list of picker item view models.
 */
namespace CYVIVEX.SmartModelling.UI.Services.ObjectFinder
{
    using System.Collections.Generic;
    using CYVIVEX.SmartModelling.UI.Modules.Pickers;

    public interface ISearchResultReceiver
    {
        void ReceiveResults(List<PickerItemViewModel> results);
    }
}
