/*
 * Holds settable name, description and namespace result strings for a new object.
 */
namespace CYVIVEX.SmartModelling.UI.ViewModel
{
    using Caliburn.Micro;
    using CYVIVEX.SmartModelling.UI.Menu;

    public interface INewObjectSettingViewModel
    {
        string NameResult { get; set; }

        string DescrResult { get; set; }

        string NamespaceResult { get; set; }
    }
}
