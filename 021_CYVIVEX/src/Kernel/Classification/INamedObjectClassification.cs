/*
 * Declares reading and writing of a content object's name and description. Each can be handled as
 * a plain string or through the typed string property that holds it. Every member returns a bool
 * that tells whether it succeeded.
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
