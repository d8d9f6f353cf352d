/*
 * Adds one kernel property type to the shared base model members.
 */
namespace CYVIVEX.SmartModelling
{
    public interface IMetaPropertyModel : IBaseModel
    {
        CYVIVEX.Kernel.PropertyTypes PropertyType { get; }
    }
}
