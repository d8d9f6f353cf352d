/*
 * Gets whether a content is a template, sets that flag (null is accepted), and reports a nullable
 * editable state.
 */
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Classification
{
    public interface ITemplatableDataClassification : IClassification
    {
        bool GetIsTemplate(IContent content);
        void SetIsTemplate(IWinXContent templatableContent, bool? isTemplate);
        bool? IsEditable(IContent content);
    }
}
