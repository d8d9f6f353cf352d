/*
 * Classification that reads an item template name from a content through the try pattern.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IChildItemTemplateClassification : IClassification
    {
        bool TryGetTemplateName(IContent content, out string templateName);
    }
}
