/*
 * A single settable CloseWithoutAsking flag for environment-tied objects.
 */
namespace CYVIVEX.SmartModelling.UI.Interfaces
{
    using Caliburn.Micro;

    public interface IEnvironmentDependency
    {
        bool CloseWithoutAsking { get; set; }
    }
}
