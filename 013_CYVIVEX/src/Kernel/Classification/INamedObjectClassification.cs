/*
 * Reads and writes a content's name and description, either as plain strings or as the typed
 * string property itself, each through a bool-returning Try method.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface INamedObjectClassification : IClassification
    {
        bool TryGetNameProperty(IContent content, out IProperty<string> nameProperty);
        bool TryGetName(IContent content, out string name);
        bool TrySetName(IContent content, string name);

        bool TryGetDescriptionProperty(IContent content, out IProperty<string> descrProperty);
        bool TryGetDescription(IContent content, out string description);
        bool TrySetDescription(IContent content, string description);
    }
}
