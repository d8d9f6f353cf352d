/*
 * Marks objects that carry a nullable user right, which the deserializers assign from a group
 * right code.
 */
namespace CYVIVEX.Abstract.Content
{
    public interface IHasRightDefinition
    {
        UserRights? Right { get; set; }
    }
}
