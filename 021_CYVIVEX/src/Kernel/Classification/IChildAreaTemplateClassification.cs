/*
 * Classification that reads an area template name from a content through the try pattern.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IChildAreaTemplateClassification : IClassification
    {
        bool TryGetTemplateName(IContent content, out string templateName);
    }
}
