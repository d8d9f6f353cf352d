/*
 * Exposes one Filter string that can be both read and written.
 */
namespace CYVIVEX.SmartModelling.UI.Interfaces
{
    public interface IFilterable
    {
        string Filter { get; set; }
    }
}
